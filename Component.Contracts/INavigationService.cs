using System.Threading.Tasks;
using Component.Contracts.Models;

namespace Component.Contracts
{
    /// <summary>
    /// Maps path strings to view types; views are created through the service provider.
    /// </summary>
    public interface IViewRepository
    {
        void Register<TView>(string path);

        bool IsRegistered(string path);

        Task<TView> Retrieve<TView>(string path);
    }

    /// <summary>
    /// Page navigation by registered path.
    /// </summary>
    public interface INavigationService
    {
        Task NavigateAsync(string path);

        Task NavigateAsync(string path, INavigationParameters parameters);

        Task GoBackAsync();

        /// <summary>
        /// Replaces the whole navigation stack with the view at <paramref name="path"/>.
        /// </summary>
        Task SetRootView(string path, INavigationParameters parameters, bool animated);
    }

    /// <summary>
    /// Registered views shown as overlays on one shared popup stack.
    /// </summary>
    public interface IPopupNavigationService
    {
        /// <summary>
        /// Shows the view at <paramref name="path"/>; a null binding context keeps the one the
        /// view already has.
        /// </summary>
        Task ShowPopupAsync(string path, object bindingContext = null, bool animate = true);

        Task RemovePopupAsync(bool animate = true);

        Task RemoveAllPopupAsync(bool animate = true);
    }

    /// <summary>
    /// Implemented by views or view models that take parameters when navigated to.
    /// </summary>
    public interface INavigatedAware
    {
        void OnNavigatedTo(INavigationParameters parameters);
    }
}
