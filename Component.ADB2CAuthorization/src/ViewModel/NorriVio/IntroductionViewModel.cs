/*
 * Welcome-screen view model that adds guest access to the shared introduction view model. The
 * constructor only logs and passes all nine dependencies to the base. The work happens in
 * OnNavigatedTo. It first lets the base handle the navigation, then overwrites the header text,
 * turns on guest-mode access and hides the header. When the navigation parameters carry an
 * IAsyncCommand under "ContinueAsGuestCommand", it binds that as the guest command. So the caller
 * that navigates here decides what continuing as a guest does.
 */
using Component.ADB2CAuthorization.Service;
using Component.Command;
using Component.Contracts;
using Component.Contracts.Commands;
using Component.Contracts.Models;
using Microsoft.Extensions.Logging;
using IAlertService = Component.ADB2CAuthorization.Service.IAlertService;

namespace Component.ADB2CAuthorization.ViewModel.NorriVio
{
    /// <summary>
    /// App-specific welcome screen. It adds guest access and its own header on top of the base
    /// sign-up and config behaviour.
    /// </summary>
    public class IntroductionViewModel: ADB2CAuthorization.ViewModel.IntroductionViewModel
    {
        /// <summary>
        /// Starts as null, and only OnNavigatedTo replaces it, using a command taken from the
        /// navigation parameters.
        /// </summary>
        private ICommand continueAsGuestCommand;
        public ICommand ContinueAsGuestCommand { 
            get => continueAsGuestCommand; 
            set => SetValue(ref continueAsGuestCommand, value); 
        }

        /// <summary>
        /// The logger is typed for the base class, so entries from this subclass are written under
        /// the base view model's log category.
        /// </summary>
        public IntroductionViewModel(ILogger<ADB2CAuthorization.ViewModel.IntroductionViewModel>   logger,
                                     IActiveBackendConfigurationService  activeBackendconfigurationService,
                                     IBackendConfigurationService  backendConfigurationService,
                                     IAlertService  alertService,
                                     ILocalizationService  localizationService,
                                     INavigationService  navigationService,
                                     INetworkService  networkService,
                                     IConfigurationService  configurationService,
                                     IApplicationFeatureService applicationFeatureService) : base(logger,
                                                                                                  activeBackendconfigurationService,
                                                                                                  backendConfigurationService,
                                                                                                  alertService,
                                                                                                  localizationService,
                                                                                                  networkService,
                                                                                                  navigationService,
                                                                                                  configurationService,
                                                                                                  applicationFeatureService)
        {
            logger.LogInformation("NorriVio IntroductionViewModel Constructor- Started");
        }  

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            _logger.LogInformation("NorriVio OnNavigatedTo");
            // The base runs first, so the header and guest settings below overwrite anything it
            // sets.
            base.OnNavigatedTo(parameters);

            // This is set after the base call, so this localised text wins. Under the localisation
            // contract, an unknown key yields the key itself.
            HeaderText = _localizationService.GetLocalizedString("THIntroductionPage_SignUp_Message1");
            // Guest entry is shown, but the button works only if a command is supplied below.
            IsGuestModeAccessible = true;
            IsHeaderTextVisible = false;

            // Without the "ContinueAsGuestCommand" parameter, the previous command, or null, stays
            // bound.
            if(parameters.TryGetValue("ContinueAsGuestCommand", out IAsyncCommand command))
            {
                // This replaces any command bound by an earlier navigation. The caller's own
                // instance is bound, so running the guest action runs the caller's logic.
                ContinueAsGuestCommand = command;
            }
        }
    }
}
