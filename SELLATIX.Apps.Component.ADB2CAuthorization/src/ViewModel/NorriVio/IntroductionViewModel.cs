/*
 * Variant of the introduction view model that shows guest access. After the base sets up the
 * sign-up and change-config commands, it sets the header text, shows the guest option and hides
 * the header. It then exposes a caller-supplied continue-as-guest command.
 */
using Component.Contracts;
using Component.Contracts.Commands;
using Component.Contracts.Models;
using Microsoft.Extensions.Logging;
using SELLATIX.Apps.Component.ADB2CAuthorization.Service;

namespace SELLATIX.Apps.Component.ADB2CAuthorization.ViewModel.NorriVio
{
    public class IntroductionViewModel : ViewModel.IntroductionViewModel
    {
        public IntroductionViewModel(ILogger<ViewModel.IntroductionViewModel> logger, IActiveBackendConfigurationService activeBackendconfigurationService, IBackendConfigurationService backendConfigurationService, IAlertService alertService,
            ILocalizationService localizationService, INavigationService navigationService, INetworkService networkService, IConfigurationService configurationService,IApplicationFeatureService applicationFeatureService)
            : base(logger, activeBackendconfigurationService, backendConfigurationService, alertService, localizationService, networkService, navigationService, configurationService,applicationFeatureService)
        {
            // The constructor only logs. Commands and texts appear once OnNavigatedTo is called.
            _logger.LogInformation("NorriVio IntroductionViewModel Constructor- Started");           
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            _logger.LogInformation("NorriVio OnNavigatedTo");           
            base.OnNavigatedTo(parameters);
            // The header text is set even though IsHeaderTextVisible is turned off on the next
            // lines.
            HeaderText = _localizationService.GetLocalizedString("THIntroductionPage_SignUp_Message1");
            IsGuestModeAccessible = true;
            IsHeaderTextVisible = false;
            // The guest command is taken as supplied, without the connectivity check and busy flag
            // the base adds to sign-up. Without the parameter, the previous value remains.
            if (parameters.TryGetValue("ContinueAsGuestCommand", out IAsyncCommand signUpCommand))
            {
                this.ContinueAsGuestCommand = signUpCommand;
            }            
        }

        public ICommand ContinueAsGuestCommand { get => continueAsGuestCommand; set => SetValue(ref continueAsGuestCommand, value); }
        private ICommand continueAsGuestCommand;
    }
}
