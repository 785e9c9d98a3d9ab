/*
 * Extends the shared introduction screen with brand images from the active backend configuration
 * and an optional sign-up command passed in by the navigating page. On navigation it runs the base
 * logic first. It then replaces SignUpCommand with a wrapper when a SignUpCommand parameter is
 * present, and starts loading the image and logo paths without waiting. When offline, the wrapper
 * shows a network error dialog instead of running the passed command; otherwise it sets IsBusy
 * around that command.
 */
using System.Threading.Tasks;
using Component.ADB2CAuthorization.Extension;
using Component.ADB2CAuthorization.Service;
using Component.Command;
using Component.Contracts;
using Component.Contracts.Commands;
using Component.Contracts.Models;
using Microsoft.Extensions.Logging;
using IAlertService = Component.ADB2CAuthorization.Service.IAlertService;

namespace Component.ADB2CAuthorization.ViewModel
{
    public class Adb2CIntroductionPageViewModel: IntroductionViewModel
    {
        private readonly IResourcePathService _resourcePathService;
        private readonly IDialogService _errorDialogService;
        private string introductionImage;
        private string introductionLogo;

        public string IntroductionImage
        {
            get => introductionImage;
            set => SetValue(ref introductionImage, value);
        }

        public string IntroductionLogo
        {
            get => introductionLogo;
            set => SetValue(ref introductionLogo, value);
        }

        public Adb2CIntroductionPageViewModel(ILogger<Adb2CIntroductionPageViewModel> logger, IResourcePathService resourcePathService,
            IDialogService errorDialogService, IActiveBackendConfigurationService activeBackendConfigurationService,
            IBackendConfigurationService backendConfigurationService, INetworkService networkService,
            IAlertService alertService, ILocalizationService localizationService, INavigationService navigationService,
        IConfigurationService configurationService, IApplicationFeatureService applicationFeatureService) : base(logger,
            activeBackendConfigurationService, backendConfigurationService, alertService, localizationService,
            networkService, navigationService, configurationService, applicationFeatureService)
        {
            _resourcePathService = resourcePathService;
            _errorDialogService = errorDialogService;
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            _logger.LogInformation("Adb2cIntroductionPageViewModel OnNavigatedTo");

            // The assignment below comes after the base call, so the wrapper is the SignUpCommand
            // value left in place when a command parameter arrives.
            base.OnNavigatedTo(parameters);

            if (parameters != null && parameters.TryGetValue("SignUpCommand", out IAsyncCommand command))
            {
                // The received command is captured in the closure, and the argument from the view
                // is forwarded to it unchanged.
                SignUpCommand = new AsyncCommand(arg => ExecuteSignUpCommand(command, arg));
            }
            // Not awaited, so navigation finishes before the paths resolve; the bound properties
            // change later, when SetResources completes.
            SetResources().FireAndForgetSafeAsync();
        }

        private async Task SetResources()
        {
            var configuration = await _activeBackendConfigurationService.GetActiveBackendConfiguration();
            IntroductionImage = _resourcePathService.GetImagePath(configuration.IntroductionImage);
            IntroductionLogo = _resourcePathService.GetImagePath(configuration.IntroductionLogo);
        }

        private async Task ExecuteSignUpCommand(IAsyncCommand command, object arg)
        {
            _logger.LogInformation("Component.ADB2C.Adb2CIntroductionPageViewModel, Excecuting SignUpCommand command");
            // The connectivity check happens on each execution, not once at navigation, so a
            // connection lost after arriving is still caught.
            if (!_networkService.IsConnected)
            {
                _logger.LogInformation("Internet not connected hence showing no internet screen");
                await _errorDialogService.ShowNetworkErrorDialog();
                return;
            }

            // IsBusy covers only the passed command, not the connectivity check or the dialog.
            IsBusy = true;
            await command.ExecuteAsync(arg);
            IsBusy = false;
            _logger.LogInformation("Component.ADB2C.Adb2CIntroductionPageViewModel, SignUpCommand command executed");
        }
    }
}
