/*
 * Shows confirm-or-cancel popups for account deletion, deletion failures and generic request
 * errors, and turns the user's choice into a Task<bool>. Each public method looks up a localized
 * title and message and passes them to CreateDialog. CreateDialog builds new confirm and cancel
 * commands around one TaskCompletionSource and writes them, the texts and an icon path into the
 * single injected DialogAndPopUpPageViewModel. It then shows the popup and waits on the completion
 * source. The shared view model and the ConfirmCommand/CancelCommand properties are reassigned on
 * every call.
 */
using System.Threading.Tasks;
using Component.ADB2CAuthorization.ViewModel;
using Component.Command;
using Component.Contracts;
using Microsoft.Extensions.Logging;

namespace Component.ADB2CAuthorization.Service {
    public class AccountDeletionDialogService : IAccountDeletionDialogService
    {
        private readonly ILogger<AccountDeletionDialogService>        _logger;
        private readonly IPopupNavigationService                     _popupNavigationService;
        private readonly DialogAndPopUpPageViewModel          _dialogAndPopUpPageViewModel;
        private readonly ILocalizationService             _localizationService;
        private readonly IResourcePathService resourcePathService;
        /// <summary>
        /// Null until the first dialog is created; each CreateDialog call replaces both commands
        /// with ones bound to that call's completion source.
        /// </summary>
        public AsyncCommand ConfirmCommand { get; set; }
        public AsyncCommand CancelCommand  { get; set; }

        public AccountDeletionDialogService(ILogger<AccountDeletionDialogService> logger,
                                            IPopupNavigationService popupNavigationService,
                                            DialogAndPopUpPageViewModel dialogAndPopUpPageViewModel,
                                            ILocalizationService localizationService,
                                            IResourcePathService resourcePathService)
        {
            _logger                   = logger;
            _popupNavigationService   = popupNavigationService;
            _dialogAndPopUpPageViewModel       = dialogAndPopUpPageViewModel;
            _localizationService      = localizationService;
            this.resourcePathService = resourcePathService;
        }

        public async Task<bool> ShowAccountDeletionDialog()
        {
            _logger.LogInformation("Showing Account deletion dialog");

            var title   = _localizationService.GetLocalizedString("Delete_Account_Title");
            var message = _localizationService.GetLocalizedString("Delete_Account_Message");

            // confirmText is a resource key, not display text; CreateDialog localizes it, so this
            // button reads the localized "Delete_text" and is styled as destructive.
            return await CreateDialog(title: title, message: message, confirmText: "Delete_text", isDestructitive: true);
        }

        public Task<bool> ShowAccountDeletionErrorDialog()
        {
            _logger.LogInformation("Showing delete error dialog...");

            var msg   = _localizationService.GetLocalizedString("AccountManagement_DeleteError_Detailed_Message");
            var title = _localizationService.GetLocalizedString("AccountManagement_DeleteError_Title");

            // Uses the info icon and the default "Ok" key for the confirm button; the caller gets
            // true or false like any other dialog.
            return CreateDialog(title: title, message: msg, isInfoIcon: true);
        }

        public Task<bool> ShowGenericErrorDialog()
        {
            _logger.LogInformation("Showing error dialog...");

            var msg   = _localizationService.GetLocalizedString("HttpErrorMessages_HttpRequestError_Detailed_Message");
            var title = _localizationService.GetLocalizedString("HttpErrorMessages_HttpRequestError_Title");

            // No flags set, so the warning icon and the "Ok" confirm key are used.
            return CreateDialog(title: title, message: msg);
        }

        private async Task<bool> CreateDialog(string title, string message, bool isInfoIcon = false, bool isDestructitive = false, string confirmText="Ok")
        {
            // The returned task completes only when one of the two commands runs, not when the
            // popup appears. The source can complete once, so a second execution of either command
            // for the same dialog would throw from SetResult.
            var taskCompletionSource = new TaskCompletionSource<bool>();

            ConfirmCommand = new AsyncCommand(async d =>
                                              {
                                                  _logger.LogInformation("Account deletion confirm command execution started");
                                                  // The popup is removed before the result is set, so
                                                  // the awaiting caller resumes after the dialog is
                                                  // gone.
                                                  await _popupNavigationService.RemovePopupAsync();

                                                  taskCompletionSource.SetResult(true);
                                              });

            CancelCommand = new AsyncCommand(async d =>
                                             {
                                                 _logger.LogInformation("Account deletion cancel command execution started");
                                                 await _popupNavigationService.RemovePopupAsync();

                                                 taskCompletionSource.SetResult(false);
                                             });

            _dialogAndPopUpPageViewModel.Title            = title;
            _dialogAndPopUpPageViewModel.Message          = message;
            _dialogAndPopUpPageViewModel.ConfirmCommand   = ConfirmCommand;
            _dialogAndPopUpPageViewModel.CancelCommand    = CancelCommand;
            // Every dialog built here offers a cancel button, even the error dialogs, and cancel
            // resolves to false.
            _dialogAndPopUpPageViewModel.IsCancelButtonVisible = true;
            _dialogAndPopUpPageViewModel.ConfirmText  = _localizationService.GetLocalizedString(confirmText);
            _dialogAndPopUpPageViewModel.IsDestructive = isDestructitive;
            // Picks the icon by file name: for example, ShowAccountDeletionErrorDialog passes
            // isInfoIcon true, giving "InfoIcon.svg"; the other two get "WarningIcon.svg".
            _dialogAndPopUpPageViewModel.ImageSource = resourcePathService.GetImagePath(isInfoIcon ? "InfoIcon.svg" : "WarningIcon.svg");

            // Awaiting ShowPopupAsync covers only showing the popup; the user's answer arrives
            // through the completion source awaited below.
            await _popupNavigationService.ShowPopupAsync("Component.ADB2CAuthorization/view/dialogue", _dialogAndPopUpPageViewModel);

            return await taskCompletionSource.Task;
        }
    }
}
