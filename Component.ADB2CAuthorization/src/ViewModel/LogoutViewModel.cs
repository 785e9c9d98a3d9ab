/*
 * Drives a logout confirmation popup and reports its outcome as a Task<bool>. Initialize loads a
 * localized title and description and reads the stored email claim as the subtitle. It then builds
 * confirm and cancel commands around one TaskCompletionSource and shows the popup with this view
 * model as its binding source. Confirm shows an activity view while the logout service runs,
 * treats a thrown exception as false, and after a successful logout registers the onboarding pages
 * under "ZAdb2c" with the introduction view path. Cancel completes with false. In both commands
 * the result is set before the popup is removed, so Initialize can return while the popup is still
 * closing.
 */
using Component.ADB2CAuthorization.Service;
using Component.Command;
using Component.Contracts;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Component.Onboarding.ViewModels;

namespace Component.ADB2CAuthorization.ViewModel
{
    public class LogoutViewModel : BaseViewModel
    {
        private readonly IConfigurationService        _configurationService;
        private readonly ILogOutService              _logOutService;
        private readonly ILocalizationService        _localizationService;
        private readonly ILogger<LogoutViewModel>    _logger;
        private readonly IPopupNavigationService     _popupNavigationService;
        private readonly IOnboardingService          _onboardingService;
        private          bool               _activityViewVisiblity;
        
        public bool ActivityViewVisibility
        {
            get => _activityViewVisiblity;
            set => SetValue(ref _activityViewVisiblity, value);
        }
        
        /// <summary>
        /// Plain auto-properties without change notification; CreateLogoutDialog fills them before
        /// the popup is shown so the bound page reads their final values.
        /// </summary>
        public string   Title        { get; set; }
        public string   Message      { get; set; }
        public ICommand ConfirmCommand  { get; set; }
        public ICommand CancelCommand   { get; set; }
        public string   SubTitle { get; set; }
        
        public LogoutViewModel(IConfigurationService    configurationService,
                               ILogOutService      logOutService,
                               IPopupNavigationService popupNavigationService,
                               ILocalizationService     localizationService,
                               ILogger<LogoutViewModel> logger,
                               IOnboardingService       onboardingService)
        {
            _configurationService   = configurationService;
            _logOutService         = logOutService;
            _popupNavigationService = popupNavigationService;
            _localizationService    = localizationService;
            _logger                 = logger;
            _onboardingService      = onboardingService;
        }

        public async Task<bool> Initialize()
        {
            return await ShowLogoutDialog();
        }
        
        private Task<bool> ShowLogoutDialog()
        {
            _logger.LogInformation("Showing logout dialog");
            
            var title   = _localizationService.GetLocalizedString("THLogoutPage_Heading");
            var message = _localizationService.GetLocalizedString("THLogoutPage_Description");
            
            return CreateLogoutDialog(title, message);
        }

        private async Task<bool> CreateLogoutDialog(string title, string message)
        {
            // Starts the popup with the activity view hidden; the confirm command turns it on only
            // while logout is in progress.
            ActivityViewVisibility = false;
            _logger.LogInformation("Creating error dialog");

            var taskCompletionSource = new TaskCompletionSource<bool>();

            Title   = title;
            Message = message;
            // The subtitle is the email claim stored in configuration, awaited before the popup is
            // shown.
            SubTitle = await _configurationService.GetConfiguration<string>(ConfigurationKeys.ClaimEmailId);
            ConfirmCommand = SetConfirmCommand(taskCompletionSource);
            CancelCommand  = SetCancelCommand(taskCompletionSource);

            await _popupNavigationService.ShowPopupAsync("Component.ADB2CAuthorization/view/logoutpopuppage", this);

            return await taskCompletionSource.Task;
        }

        private AsyncCommand SetCancelCommand(TaskCompletionSource<bool> taskCompletionSource)
        {
            return new AsyncCommand(async o =>
                                    {
                                        _logger.LogInformation("Cancel Command execution started");
                                        // Completing first lets the caller of Initialize continue
                                        // with false while the popup removal is still being
                                        // awaited.
                                        taskCompletionSource.SetResult(false);

                                        await _popupNavigationService.RemovePopupAsync();
                                        _logger.LogInformation("Cancel Command execution ended");

                                    });
        }

        private AsyncCommand SetConfirmCommand(TaskCompletionSource<bool> taskCompletionSource)
        {
            return new AsyncCommand(async o =>
                                    {
                                        ActivityViewVisibility = true;
                                        _logger.LogInformation("ConfirmCommand execution started");
                                        bool result;
                                        try
                                        {
                                            // A false return and a thrown exception end the same
                                            // way: the caller receives false and onboarding pages
                                            // are not registered.
                                            result = await _logOutService.Logout();
                                        }
                                        catch (Exception e)
                                        {
                                            _logger.LogError(e, "Logout failed");
                                            result = false;
                                        }

                                        // Set before the activity view is hidden and the popup
                                        // removed, so the awaiting caller may resume before these
                                        // steps finish.
                                        taskCompletionSource.SetResult(result);

                                        ActivityViewVisibility = false;

                                        await _popupNavigationService.RemovePopupAsync();
                                        // Only a successful logout registers the onboarding pages;
                                        // OnboardingIntroductionViewModel unregisters the same key
                                        // and path after a successful sign-in.
                                        if(result)
                                        {
                                            await _onboardingService.RegisterOnboardingPages("ZAdb2c", Constants.NorriVioIntroductionViewPath);
                                        }

                                        _logger.LogInformation("ConfirmCommand execution ended");
                                    });
        }
    }
}
