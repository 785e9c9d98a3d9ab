/*
 * Fills the single injected dialog view model with a localized title and message, shows its header
 * icon, wires OK to close the popup, then opens the dialog view as a popup. The two public methods
 * differ only in the localization keys they pass. Because the view model instance is shared, each
 * call overwrites whatever an earlier call set on it.
 */
using System.Threading.Tasks;
using Component.Command;
using Component.Contracts;
using SELLATIX.Apps.Component.PairingIdSync.ViewModel;

namespace SELLATIX.Apps.Component.PairingIdSync.Services
{
    /// <summary>
    /// Shows the error popup ("view/dialogue") with a title, a message and OK.
    /// </summary>
    public class ErrorDialogService : IErrorDialogService
    {
        private readonly IPopupNavigationService _popupNavigationService;
        private readonly ILocalizationService _localizationService;
        private readonly DialogAndPopUpPageViewModel _dialogViewModel;

        public ErrorDialogService(IPopupNavigationService popupNavigationService, ILocalizationService localizationService, DialogAndPopUpPageViewModel dialogViewModel)
        {
            _popupNavigationService = popupNavigationService;
            _localizationService = localizationService;
            _dialogViewModel = dialogViewModel;
        }

        public Task ShowNetworkErrorDialog()
        {
            // Keys for the network error; ShowErrorDialog passes the HTTP request error keys to
            // the same helper.
            return ShowDialog("NetworkError_Title", "NetworkError_Message");
        }

        public Task ShowErrorDialog()
        {
            return ShowDialog("HttpErrorMessages_HttpRequestError_Title", "HttpErrorMessages_HttpRequestError_Detailed_Message");
        }

        private Task ShowDialog(string titleKey, string messageKey)
        {
            _dialogViewModel.Title = _localizationService.GetLocalizedString(titleKey);
            _dialogViewModel.Message = _localizationService.GetLocalizedString(messageKey);
            _dialogViewModel.IsHeaderIconVisible = true;
            // A new command is made on each show and replaces the earlier one; confirming removes
            // the popup.
            _dialogViewModel.ConfirmCommand = new AsyncCommand(_ => _popupNavigationService.RemovePopupAsync(true));
            return _popupNavigationService.ShowPopupAsync(Config.DialogAndPopupViewPath, _dialogViewModel, true);
        }
    }
}
