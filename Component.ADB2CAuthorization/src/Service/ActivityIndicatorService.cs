using System.Threading.Tasks;
using Component.Contracts;

namespace Component.ADB2CAuthorization.Service
{
    /// <summary>
    /// The loading popup. It is shown once at a time, and hiding removes it only while it is shown,
    /// so a second hide leaves other popups alone.
    /// </summary>
    public class ActivityIndicatorService : IActivityIndicatorService
    {
        private readonly IPopupNavigationService _popupNavigationService;
        private bool _isShown;

        public ActivityIndicatorService(IPopupNavigationService popupNavigationService)
        {
            _popupNavigationService = popupNavigationService;
        }

        public async Task ShowLoadingIndicator()
        {
            if (_isShown)
            {
                return;
            }
            _isShown = true;
            await _popupNavigationService.ShowPopupAsync(Constants.ActivityIndicatorPopupViewPath);
        }

        public async Task HideLoadingIndicator()
        {
            if (!_isShown)
            {
                return;
            }
            _isShown = false;
            await _popupNavigationService.RemovePopupAsync();
        }
    }
}
