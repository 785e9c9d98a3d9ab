/*
 * Variant of the introduction view model used inside the onboarding popup flow. It signs in
 * through the onboarding authorization service and tracks connectivity in a bindable flag instead
 * of navigating away. On success it closes all popups, records onboarding as completed and
 * unregisters the onboarding pages. Its constructor calls OnNavigatedTo itself, so the commands
 * and header are ready without any navigation.
 */
using System.Threading.Tasks;
using Component.Command;
using Component.Contracts;
using Component.Contracts.Commands;
using Component.Contracts.Models;
using Microsoft.Extensions.Logging;
using SELLATIX.Apps.Component.ADB2CAuthorization.Service;

namespace SELLATIX.Apps.Component.ADB2CAuthorization.ViewModel.NorriVio
{
    public class OnboardingIntroductionViewModel : ViewModel.IntroductionViewModel
    {
        readonly IOnboardingAuthorizationService _onboardingAuthorizationService;
        readonly IDialogService _errorDialogService;
        readonly IPopupNavigationService _popupNavigationService;
        readonly IActivityIndicatorService _activityIndicatorService;
        readonly IOnboardingService _onboardingService;
        /// <summary>
        /// A new command is built on every read of the property.
        /// </summary>
        public ICommand RetryCommand => new AsyncCommand(d => OnRetryCommand());
        public bool IsInternetConnected
        {
            get => _isInternetConnected;
            set => SetValue(ref _isInternetConnected, value);
        }

        /// <summary>
        /// Starts true, so the no-internet state is off until a sign-up attempt finds no
        /// connection.
        /// </summary>
        private bool _isInternetConnected = true;

        public OnboardingIntroductionViewModel(ILogger<ViewModel.IntroductionViewModel> logger, IOnboardingAuthorizationService authorizationService, INetworkService networkService, IDialogService errorDialogService,
            IActiveBackendConfigurationService activeBackendConfigurationService, IBackendConfigurationService backendConfigurationService, IAlertService alertService,
            ILocalizationService localizationService, INavigationService navigationService, IPopupNavigationService popupNavigationService, IActivityIndicatorService activityIndicatorService, IConfigurationService configurationService, IOnboardingService onboardingService, IApplicationFeatureService applicationFeatureService)
            : base(logger, activeBackendConfigurationService, backendConfigurationService, alertService, localizationService, networkService, navigationService,configurationService, applicationFeatureService)
        {
            _onboardingAuthorizationService = authorizationService;
            _errorDialogService = errorDialogService;
            _popupNavigationService = popupNavigationService;
            _activityIndicatorService = activityIndicatorService;
            _onboardingService = onboardingService;
            // This is called with empty parameters, so the base finds no "SignUpCommand" and only
            // sets up the change-config command before this class sets its own sign-up command.
            this.OnNavigatedTo(new global::Component.Core.Navigation.NavigationParameters());
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // This replaces any sign-up command the base may have wrapped from the parameters, so
            // a navigator-supplied command is always ignored here.
            this.SignUpCommand = new AsyncCommand(d =>
            {
                return OnSignUpCommand();
            });

            HeaderText = _localizationService.GetLocalizedString("NormeVan_Title");
            IsGuestModeAccessible = false;
            IsHeaderTextVisible = true;
        }

        private async Task OnSignUpCommand()
        {
            if (!_networkService.IsConnected)
            {
                _logger.LogInformation("Internet is not connected during onboarding signup/signin, hence displaying No internet UI");
                // Sets the flag instead of navigating; RetryCommand later re-reads connectivity to
                // clear it.
                IsInternetConnected = false;
                return;
            }

            await _activityIndicatorService.ShowLoadingIndicator();
            // The loading indicator covers only the token request. A null or empty token counts as
            // failure and leaves the popup open.
            var accessToken = await _onboardingAuthorizationService.GetAccessToken();
            await _activityIndicatorService.HideLoadingIndicator();

            if (!string.IsNullOrEmpty(accessToken))
            {
                _logger.LogInformation("SignUp/signin successful during onboarding, hence closing the onboading UI");
                
                // Popups are closed first, then onboarding is marked completed and its pages are
                // unregistered, and only then is the success alert shown.
                await _popupNavigationService.RemoveAllPopupAsync();
                await _configurationService.SetConfiguration<bool>(ConfigurationKeys.OnboardingCompleted, true);
                await _onboardingService.UnregisterOnboardingPages("ZAdb2c", Constants.NorriVioIntroductionViewPath);
                await _alertService.DisplayAlert(string.Empty, _localizationService.GetLocalizedString("THIntroductionPage_LoginSuccessMessage"), _localizationService.GetLocalizedString("Ok"));
            }
            else
            {
                _logger.LogInformation("SignUp/signin failed during onboarding");
                return;
            }
        }

        private async Task OnRetryCommand()
        {
            _logger.LogInformation("Executing no internet retry command during onboarding signup/signin");
            
            // The flag is updated from the current connection state on every retry, and the error
            // dialog appears only while the device is still offline.
            IsInternetConnected = _networkService.IsConnected;
            
            if (!IsInternetConnected)
            {
                await _errorDialogService.ShowNetworkErrorDialog();
            }
        }
    }
}
