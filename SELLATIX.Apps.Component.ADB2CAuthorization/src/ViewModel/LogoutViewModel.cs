/*
 * Shows a logout confirmation popup and reports the user's choice as a task result. The view model
 * binds itself to the popup and completes a TaskCompletionSource from the confirm or cancel
 * command, so Initialize stays pending until one of them runs. Confirming performs the logout. If
 * the logout succeeds, the introduction pages are registered as onboarding pages again.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Component.Command;
using Component.Contracts;
using Microsoft.Extensions.Logging;
using SELLATIX.Apps.Component.ADB2CAuthorization.Service;

namespace SELLATIX.Apps.Component.ADB2CAuthorization.ViewModel
{
    public class LogoutViewModel : BaseViewModel
    {
        private bool _activityViewVisiblity;

        /// <summary>
        /// Bound to the activity indicator; true only while the confirm command waits for the
        /// logout service.
        /// </summary>
        public bool ActivityViewVisibility
        {
            get
            {
                return _activityViewVisiblity;
            }
            set
            {
                SetValue(ref _activityViewVisiblity, value);
            }
        }
        readonly IConfigurationService _configurationService;
        readonly ILogOutService _logOutService;
        readonly ILocalizationService _localizationService;
        readonly ILogger<LogoutViewModel> _logger;
        readonly IPopupNavigationService _popupNavigationService;
        readonly IOnboardingService _onboardingService;
        /// <summary>
        /// These plain properties do not raise change notification, so they are filled before the
        /// popup is shown and bound.
        /// </summary>
        public string Title { get; set; }
        public string Message { get; set; }
        public ICommand ConfirmCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        public string SubTitle { get; set; }

        public LogoutViewModel(IConfigurationService configurationService, ILogOutService logOutService, IPopupNavigationService popupNavigationService, ILocalizationService localizationService, ILogger<LogoutViewModel> logger, IOnboardingService onboardingService)
        {
            _configurationService = configurationService;
            _logOutService = logOutService;
            _popupNavigationService = popupNavigationService;
            _localizationService = localizationService;
            _logger = logger;
            _onboardingService = onboardingService;
        }

        /// <summary>
        /// Resolves to true only when the user confirms and the logout service reports success. It
        /// resolves to false on cancel or on a failed logout.
        /// </summary>
        public async Task<bool> Initialize()
        {
            return await ShowLogoutDialog();
        }

        private Task<bool> ShowLogoutDialog()
        {
            _logger.LogInformation($"Showing logout dialog");

            var title = _localizationService.GetLocalizedString("THLogoutPage_Heading");
            var description = _localizationService.GetLocalizedString("THLogoutPage_Description");
            return CreateLogoutDialog(title, description);
        }

        private async Task<bool> CreateLogoutDialog(string title, string message)
        {
            ActivityViewVisibility = false;
            _logger.LogInformation($"Creating error dialog");

            // The popup's commands complete this source, and its task becomes the dialog result.
            var taskCompletionSource = new TaskCompletionSource<bool>();

            this.Title = title;
            this.Message = message;
            // The subtitle shows the account email stored under ClaimEmailId, read from
            // configuration each time the dialog opens.
            this.SubTitle = await _configurationService.GetConfiguration<string>(ConfigurationKeys.ClaimEmailId);
            this.ConfirmCommand = SetConfirmCommand(taskCompletionSource);
            this.CancelCommand = SetCancelCommand(taskCompletionSource);

            // The view model itself is passed as the popup's binding context. Showing the popup
            // does not wait for the user; the next await does.
            await _popupNavigationService.ShowPopupAsync("SELLATIX.Apps.Component.ADB2CAuthorization/view/logoutpopuppage", this, true);

            return await taskCompletionSource.Task;
        }

        private AsyncCommand SetCancelCommand(TaskCompletionSource<bool> taskCompletionSource)
        {
            return new AsyncCommand(async d =>
            {
                _logger.LogInformation("Cancel Command execution started");
                // The result is set before the popup is removed, so the caller of Initialize may
                // resume while the popup is still closing.
                taskCompletionSource.SetResult(false);

                await this._popupNavigationService.RemovePopupAsync();
                _logger.LogInformation("Cancel Command execution ended");
            });
        }

        private AsyncCommand SetConfirmCommand(TaskCompletionSource<bool> taskCompletionSource)
        {
            return new AsyncCommand(async d =>
            {
                ActivityViewVisibility = true;
                _logger.LogInformation("ConfirmCommand execution started");
                var result = await _logOutService.Logout();
                // The logout result is reported first, then the indicator is hidden and the popup
                // closed.
                taskCompletionSource.SetResult(result);
                ActivityViewVisibility = false;

                await this._popupNavigationService.RemovePopupAsync();
                if (result)
                {
                    // The introduction view is re-registered under "ZAdb2c" only when the logout
                    // succeeds, so onboarding can show it again.
                    await _onboardingService.RegisterOnboardingPages("ZAdb2c", Constants.NorriVioIntroductionViewPath);
                }
                _logger.LogInformation("ConfirmCommand execution ended");
            });
        }
    }
}
