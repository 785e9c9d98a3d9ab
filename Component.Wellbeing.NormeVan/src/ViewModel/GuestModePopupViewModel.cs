/*
 * Backs the guest-mode popup with two commands. One closes every open popup. The other closes them
 * and then requests an access token from the authorization service, passing the UI context
 * provider along.
 */
using Component.ADB2CAuthorization.Forms;
using Component.ADB2CAuthorization.Forms.Services;
using Component.Command;
using Component.Contracts;
using Component.Contracts.Commands;

namespace Component.Wellbeing.NormeVan.ViewModel
{
    public class GuestModePopupViewModel : ViewModelBase
    {
        private readonly IAuthorizationService _authorizationService;
        private readonly IPopupNavigationService _popUpNavigationService;
        private readonly IUIContextProvider _uiContextProvider;

        public IAsyncCommand CloseGuestModePopupCommand { get; private set; }

        public IAsyncCommand NavigateToLoginCommand { get; private set; }

        public GuestModePopupViewModel(IUiThreadService uiThreadService,
            IPopupNavigationService popUpNavigationService,
            IUIContextProvider uiContextProvider,
            IAuthorizationService authorizationService) : base(uiThreadService)
        {
            _popUpNavigationService = popUpNavigationService;
            _authorizationService = authorizationService;
            _uiContextProvider = uiContextProvider;
            InitializeCommands();
        }

        private void InitializeCommands()
        {
            CloseGuestModePopupCommand = new AsyncCommand(_ => _popUpNavigationService.RemoveAllPopupAsync());
            NavigateToLoginCommand = new AsyncCommand(async _ =>
            {
                // Popups are removed before the token request, so that request begins with no
                // popup left on screen.
                await _popUpNavigationService.RemoveAllPopupAsync();
                await _authorizationService.GetAccessToken(_uiContextProvider);
            });
        }
    }
}
