using System.Threading.Tasks;

namespace Component.Contracts
{
    /// <summary>
    /// Base of the screen models: property change notification and the UI thread.
    /// </summary>
    public abstract class ViewModelBase : PropertyChangedBase
    {
        protected ViewModelBase(IUiThreadService uiThreadService)
        {
            UiThreadService = uiThreadService;
        }

        protected IUiThreadService UiThreadService { get; }

        /// <summary>
        /// Called by the views when they appear.
        /// </summary>
        public virtual Task Initialize()
        {
            return Task.CompletedTask;
        }
    }
}
