using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Component.Contracts
{
    /// <summary>
    /// Base of the screen models: property change notification and the UI thread.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        protected ViewModelBase(IUiThreadService uiThreadService)
        {
            UiThreadService = uiThreadService;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected IUiThreadService UiThreadService { get; }

        /// <summary>
        /// Called by the views when they appear.
        /// </summary>
        public virtual Task Initialize()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Raises PropertyChanged only when the value changes; returns whether it did.
        /// </summary>
        protected bool SetValue<T>(ref T backingField, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingField, value))
            {
                return false;
            }
            backingField = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
