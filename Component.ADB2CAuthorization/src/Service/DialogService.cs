/*
 * Shows dialogs on one shared popup whose view model is injected and filled anew for each dialog.
 * ShowDialog writes the title, message, button text, icon and two commands onto that view model,
 * shows the popup and then waits until one of the commands completes a TaskCompletionSource. The
 * network and generic error dialogs are presets of ShowDialog with localized texts.
 */
using System.Threading.Tasks;
using Component.ADB2CAuthorization.ViewModel;
using Component.Command;
using Component.Contracts;
using Microsoft.Extensions.Logging;

namespace Component.ADB2CAuthorization.Service
{
    /// <summary>
    /// Shows the network, generic error and custom dialogs on the shared dialog popup.
    /// </summary>
    public class DialogService : IDialogService
    {
        private readonly ILogger<DialogService> _logger;
        private readonly IPopupNavigationService _popupNavigationService;
        /// <summary>
        /// One instance backs every dialog, so each ShowDialog call overwrites what the previous
        /// call set.
        /// </summary>
        private readonly DialogAndPopUpPageViewModel _dialogAndPopUpPageViewModel;
        private readonly ILocalizationService _localizationService;
        private readonly IResourcePathService _resourcePathService;
        private readonly INetworkService _networkService;

        public DialogService(ILogger<DialogService> logger,
                             IPopupNavigationService popupNavigationService,
                             DialogAndPopUpPageViewModel dialogAndPopUpPageViewModel,
                             ILocalizationService localizationService,
                             IResourcePathService resourcePathService,
                             INetworkService networkService)
        {
            _logger = logger;
            _popupNavigationService = popupNavigationService;
            _dialogAndPopUpPageViewModel = dialogAndPopUpPageViewModel;
            _localizationService = localizationService;
            _resourcePathService = resourcePathService;
            _networkService = networkService;
        }

        /// <summary>
        /// Retry answers whether the network works now; cancel answers false.
        /// </summary>
        public async Task<bool> ShowNetworkErrorDialog()
        {
            _logger.LogInformation("Showing network error dialog");
            var retry = await ShowDialog(_localizationService.GetLocalizedString("NetworkError_Title"),
                                         _localizationService.GetLocalizedString("NetworkError_Message"),
                                         confirmText: "Retry");
            // Both must hold, so a tap on Retry while still offline answers false, just as cancel
            // does.
            return retry && _networkService.IsConnected;
        }

        public Task<bool> ShowErrorDialog()
        {
            _logger.LogInformation("Showing generic error dialog");
            // IsCancelButtonVisible is set to false, which leaves confirm as the only button that
            // is shown.
            return ShowDialog(_localizationService.GetLocalizedString("HttpErrorMessages_HttpRequestError_Title"),
                              _localizationService.GetLocalizedString("HttpErrorMessages_HttpRequestError_Detailed_Message"),
                              enableCancelButton: false);
        }

        /// <summary>
        /// Resolves true on confirm and false on cancel, after the popup has been removed.
        /// <paramref name="confirmText"/> is a localization key.
        /// </summary>
        public async Task<bool> ShowDialog(string title, string message, bool isInfoIcon = false, bool isDestructitive = false, bool enableCancelButton = true, string confirmText = "Ok")
        {
            // One of the two commands below completes this, and the method awaits it after the
            // popup is shown.
            var answer = new TaskCompletionSource<bool>();
            _dialogAndPopUpPageViewModel.Title = title;
            _dialogAndPopUpPageViewModel.Message = message;
            _dialogAndPopUpPageViewModel.ConfirmText = _localizationService.GetLocalizedString(confirmText);
            _dialogAndPopUpPageViewModel.IsDestructive = isDestructitive;
            _dialogAndPopUpPageViewModel.IsCancelButtonVisible = enableCancelButton;
            // isInfoIcon picks the info icon; otherwise the warning icon is used. Both names go
            // through the resource path service.
            _dialogAndPopUpPageViewModel.ImageSource = _resourcePathService.GetImagePath(isInfoIcon ? "InfoIcon.svg" : "WarningIcon.svg");
            _dialogAndPopUpPageViewModel.ConfirmCommand = new AsyncCommand(async _ =>
            {
                await _popupNavigationService.RemovePopupAsync();
                // The popup is removed before the result is set, so the caller resumes with the
                // popup already gone. TrySetResult ignores a second tap instead of throwing.
                answer.TrySetResult(true);
            });
            _dialogAndPopUpPageViewModel.CancelCommand = new AsyncCommand(async _ =>
            {
                await _popupNavigationService.RemovePopupAsync();
                answer.TrySetResult(false);
            });

            // Showing the popup only opens it. The awaited answer comes later, when a command
            // runs.
            await _popupNavigationService.ShowPopupAsync(Constants.DialogAndPopupViewPath, _dialogAndPopUpPageViewModel);
            return await answer.Task;
        }
    }
}
