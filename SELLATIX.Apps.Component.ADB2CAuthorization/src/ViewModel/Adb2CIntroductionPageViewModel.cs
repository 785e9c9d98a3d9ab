/*
 * Extends the shared introduction view model with a background image and a logo, and with a
 * different offline response for sign-up. When the page is shown, the base OnNavigatedTo runs
 * first, so the sign-up command built here replaces the one the base just set. This replacement
 * shows a network error dialog instead of navigating to the no-internet page. The image and logo
 * paths are then loaded from the active backend configuration without blocking navigation.
 */
using System;
using System.Threading.Tasks;
using Component.Command;
using Component.Contracts;
using Component.Contracts.Commands;
using Component.Contracts.Models;
using Microsoft.Extensions.Logging;
using SELLATIX.Apps.Component.ADB2CAuthorization.Extension;
using SELLATIX.Apps.Component.ADB2CAuthorization.Model;
using SELLATIX.Apps.Component.ADB2CAuthorization.Service;

namespace SELLATIX.Apps.Component.ADB2CAuthorization.ViewModel
{
    public class Adb2CIntroductionPageViewModel : IntroductionViewModel
    {
        readonly IResourcePathService resourcePathService;
        readonly IDialogService errorDialogService;

        string introductionImage;
        string introductionLogo;
        public string IntroductionImage { get => introductionImage; set => SetValue(ref introductionImage, value); }
        public string IntroductionLogo { get => introductionLogo; set => SetValue(ref introductionLogo, value); }

        /// <summary>
        /// The two extra services are kept here; everything else is passed through to the base,
        /// which exposes the logger, network and backend configuration services as protected
        /// fields.
        /// </summary>
        public Adb2CIntroductionPageViewModel(ILogger<Adb2CIntroductionPageViewModel> logger, IResourcePathService resourcePathService, IDialogService errorDialogService, IActiveBackendConfigurationService activeBackendConfigurationService, IBackendConfigurationService backendConfigurationService, INetworkService networkService, IAlertService alertService, ILocalizationService localizationService, INavigationService navigationService, IConfigurationService configurationService, IApplicationFeatureService applicationFeatureService) : base(logger, activeBackendConfigurationService, backendConfigurationService, alertService, localizationService, networkService, navigationService, configurationService, applicationFeatureService)
        {
            this.resourcePathService = resourcePathService;
            this.errorDialogService = errorDialogService;
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            _logger.LogInformation("Adb2cIntroductionPageViewModel OnNavigatedTo");
            base.OnNavigatedTo(parameters);
            // The command is wrapped only when the navigator supplied one under "SignUpCommand";
            // otherwise the base's command, if any, stays in place.
            if (parameters != null && parameters.TryGetValue("SignUpCommand", out IAsyncCommand signUpCommand))
            {
                this.SignUpCommand = new AsyncCommand(async d =>
                {
                    _logger.LogInformation($"Component.ADB2C.Adb2CIntroductionPageViewModel, Excecuting SignUpCommand command");
                    if (!this._networkService.IsConnected)
                    {
                        this._logger.LogInformation($"Internet not connected hence showing no internet screen");
                        await errorDialogService.ShowNetworkErrorDialog();
                        return;
                    }
                    // IsBusy is true only while the caller-supplied command runs, not during the
                    // connectivity check or the dialog.
                    IsBusy = true;
                    await signUpCommand.ExecuteAsync(d);
                    IsBusy = false;

                    _logger.LogInformation($"Component.ADB2C.Adb2CIntroductionPageViewModel, SignUpCommand command executed");
                });
            }

            // OnNavigatedTo returns before the paths are set. The properties raise change
            // notification through SetValue when the configuration arrives.
            TaskExtension.FireAndForgetSafeAsync(SetResources());
        }

        /// <summary>
        /// Both paths come from the same configuration object, which is resolved through the
        /// resource path service so the view can bind to the results directly.
        /// </summary>
        private async Task SetResources()
        {
            var config = await _activeBackendConfigurationService.GetActiveBackendConfiguration();
            IntroductionImage = resourcePathService.GetImagePath(config.IntroductionImage);
            IntroductionLogo = resourcePathService.GetImagePath(config.IntroductionLogo);
        }


    }
}
