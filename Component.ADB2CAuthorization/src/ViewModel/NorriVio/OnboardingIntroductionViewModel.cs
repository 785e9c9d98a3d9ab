/*
 * Adapts the introduction view model to onboarding. Its sign-up command signs in through the
 * onboarding authorization service instead of a command passed in navigation parameters, and
 * offline state is shown on the same page through IsInternetConnected rather than by navigating
 * away. The constructor calls OnNavigatedTo itself with empty parameters, so SignUpCommand, the
 * header text and the flags are set before any real navigation, and later navigations rebuild
 * them. A non-empty access token closes all popups, marks onboarding complete, unregisters the
 * onboarding pages and shows a success alert. RetryCommand re-reads connectivity and shows the
 * network error dialog while still offline.
 */
using Component.ADB2CAuthorization.Service;
using Component.Command;
using Component.Contracts;
using Component.Contracts.Commands;
using Component.Contracts.Models;
using Component.Core.Navigation;
using Microsoft.Extensions.Logging;
using System.Threading.Tasks;
using IAlertService = Component.ADB2CAuthorization.Service.IAlertService;

namespace Component.ADB2CAuthorization.ViewModel.NorriVio
{
    public class OnboardingIntroductionViewModel : ADB2CAuthorization.ViewModel.IntroductionViewModel
    {
        private readonly IOnboardingAuthorizationService _onboardingAuthorizationService;
        private readonly IDialogService _errorDialogService;
        private readonly IPopupNavigationService _popupNavigationService;
        private readonly IActivityIndicatorService _activityIndicatorService;
        private readonly IOnboardingService _onboardingService;

        /// <summary>
        /// Builds a new command on each read; each run refreshes IsInternetConnected from the
        /// network service.
        /// </summary>
        public ICommand RetryCommand=> new AsyncCommand(_ => OnRetryCommand());

        /// <summary>
        /// Starts true so the inline no-internet state is hidden until a sign-up attempt finds no
        /// connection.
        /// </summary>
        private bool _isInternetConnected = true;
        public bool IsInternetConnected
        { 
            get => _isInternetConnected;
            set => SetValue(ref _isInternetConnected, value);
        }

        /// <summary>
        /// Takes a logger typed for the base class because the base constructor requires that
        /// logger type.
        /// </summary>
        public OnboardingIntroductionViewModel(ILogger<ADB2CAuthorization.ViewModel.IntroductionViewModel> logger,
                                               IOnboardingAuthorizationService authorizationService,
                                               INetworkService networkService,
                                               IDialogService errorDialogService,
                                               IActiveBackendConfigurationService activeBackendConfigurationService,
                                               IBackendConfigurationService backendConfigurationService,
                                               IAlertService alertService,
                                               ILocalizationService localizationService,
                                               INavigationService navigationService,
                                               IPopupNavigationService popupNavigationService,
                                               IActivityIndicatorService activityIndicatorService,
                                               IConfigurationService configurationService,
                                               IOnboardingService onboardingService,
                                               IApplicationFeatureService applicationFeatureService) : base(logger,
                                                                                                            activeBackendConfigurationService,
                                                                                                            backendConfigurationService,
                                                                                                            alertService,
                                                                                                            localizationService,
                                                                                                            networkService,
                                                                                                            navigationService,
                                                                                                            configurationService,
                                                                                                            applicationFeatureService)
        {
            _onboardingAuthorizationService = authorizationService;
            _errorDialogService = errorDialogService;
            _popupNavigationService = popupNavigationService;
            _activityIndicatorService = activityIndicatorService;
            _onboardingService = onboardingService;

            // temporarily calling it for setting localized content, as the base class will not have customContent Info
            // to set up the reset content langauges
            OnNavigatedTo(new NavigationParameters());
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // The base builds ChangeConfigCommand and, only if the parameters carry one, a wrapped
            // SignUpCommand, which the next line replaces in either case.
            base.OnNavigatedTo(parameters);
            
            SignUpCommand = new AsyncCommand(_ => OnSignUpCommand());
            HeaderText = _localizationService.GetLocalizedString("NormeVan_Title");
            // Guest mode is switched off and the header shown for the onboarding variant, whatever
            // the parameters contain.
            IsGuestModeAccessible = false;
            IsHeaderTextVisible = true;
        }

        private async Task OnSignUpCommand()
        {
            if (!_networkService.IsConnected)
            {
                _logger.LogInformation("Internet is not connected during onboarding signup/signin, hence displaying No internet UI");
                // Only flips the flag so the page can show its no-internet state; no navigation
                // happens, and RetryCommand can turn the flag back.
                IsInternetConnected = false;
                return;
            }

            // The loading indicator is shown only for the token request and hidden before any
            // popups or alerts.
            await _activityIndicatorService.ShowLoadingIndicator();
            var accessToken = await _onboardingAuthorizationService.GetAccessToken();
            await _activityIndicatorService.HideLoadingIndicator();

            // A null or empty token counts as a failed sign-in and is only logged, with no message
            // to the user.
            if (!string.IsNullOrEmpty(accessToken))
            {
                _logger.LogInformation("SignUp/signin successful onboarding hence closing the onboading UI");
                
                // close onboading UI, mark onboarding completion status and show alert for successful signin
                await _popupNavigationService.RemoveAllPopupAsync();
                // Order: popups are closed first, then completion is persisted, then the pages
                // registered under "ZAdb2c" at logout are unregistered, and the success alert
                // comes last.
                await _configurationService.SetConfiguration(ConfigurationKeys.OnboardingCompleted, true);
                await _onboardingService.UnregisterOnboardingPages("ZAdb2c", Constants.NorriVioIntroductionViewPath);
                await _alertService.DisplayAlert(string.Empty, _localizationService.GetLocalizedString("THIntroductionPage_LoginSuccessMessage"), _localizationService.GetLocalizedString("Ok"));
            }
            else
            {
                _logger.LogInformation("SignUp/signin failed during onboarding");
            }
        }

        private async Task OnRetryCommand()
        {
            _logger.LogInformation("Executing no internet retry command during onboarding signup/signin");
            // Assigns the current state either way, so after connectivity returns the flag becomes
            // true and the inline no-internet state goes away.
            IsInternetConnected = _networkService.IsConnected;
            if (!IsInternetConnected)
            {
                await _errorDialogService.ShowNetworkErrorDialog();
            }
        }
    }
}
