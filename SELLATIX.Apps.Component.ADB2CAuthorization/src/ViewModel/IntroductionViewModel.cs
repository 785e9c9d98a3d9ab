/*
 * Backs the introduction page. It takes a sign-up command from the navigation parameters and wraps
 * it with a connectivity check and a busy flag. It also offers a hidden backend-environment switch
 * that opens after repeated taps. OnNavigatedTo must run before either command exists, and
 * subclasses override it, call it first, and then adjust the header and guest-mode properties. The
 * tap counter is the only state shared across calls of the change-config command.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Component.Command;
using Component.Contracts;
using Component.Contracts.Commands;
using Component.Contracts.Models;
using Microsoft.Extensions.Logging;
using SELLATIX.Apps.Component.ADB2CAuthorization.Service;

namespace SELLATIX.Apps.Component.ADB2CAuthorization.ViewModel
{
    public class IntroductionViewModel : BaseViewModel, INavigatedAware
    {
        private ICommand signUpCommand;
        private ICommand changeConfigCommand;
        protected readonly ILogger<IntroductionViewModel> _logger;
        protected readonly IActiveBackendConfigurationService _activeBackendConfigurationService;
        protected readonly IBackendConfigurationService _backendConfigurationService;
        protected readonly IAlertService _alertService;
        protected readonly ILocalizationService _localizationService;
        protected readonly INetworkService _networkService;
        protected readonly INavigationService _navigationService;
        protected readonly IConfigurationService _configurationService;
        private readonly IApplicationFeatureService _applicationFeatureService;
        private bool isBusy;
        /// <summary>
        /// Tap counter for the hidden environment switch; it starts at 1 and is reset to 1 only
        /// after the switch passes its feature check.
        /// </summary>
        private int _count = 1;

        public ICommand SignUpCommand { get => signUpCommand; set => SetValue(ref signUpCommand, value); }

        public ICommand ChangeConfigCommand { get => changeConfigCommand; private set => SetValue(ref changeConfigCommand, value); }

        public bool IsBusy { get => isBusy; set => SetValue(ref isBusy, value); }
        /// <summary>
        /// Header and guest-mode properties are left at their defaults here; subclasses set them
        /// after calling OnNavigatedTo.
        /// </summary>
        public bool IsGuestModeAccessible { get => _isGuestModeAccessible; set => SetValue(ref _isGuestModeAccessible, value); }

        private bool _isGuestModeAccessible;

        public string HeaderText { get => _headerText; set => SetValue(ref _headerText, value); }
        private string _headerText;
        public bool IsHeaderTextVisible { get => _isHeaderTextVisible; set => SetValue(ref _isHeaderTextVisible, value); }
        private bool _isHeaderTextVisible;
        public IntroductionViewModel(ILogger<IntroductionViewModel> logger, IActiveBackendConfigurationService activeBackendConfigurationService, IBackendConfigurationService backendConfigurationService, IAlertService alertService, ILocalizationService localizationService, INetworkService networkService, INavigationService navigationService, IConfigurationService configurationService, IApplicationFeatureService applicationFeatureService)
        {
            _logger = logger;
            _activeBackendConfigurationService = activeBackendConfigurationService;
            _backendConfigurationService = backendConfigurationService;
            _alertService = alertService;
            _localizationService = localizationService;
            _networkService = networkService;
            _navigationService = navigationService;
            _configurationService = configurationService;
            _applicationFeatureService = applicationFeatureService;
        }

        public virtual void OnNavigatedTo(INavigationParameters parameters)
        {
            _logger.LogInformation($"Component.ADB2C.IntroductionViewModel, OnNavigatedTo-Start");
            // Without a "SignUpCommand" parameter, SignUpCommand keeps whatever value it had
            // before.
            if (parameters.TryGetValue("SignUpCommand", out IAsyncCommand signUpCommand))
            {
                this.SignUpCommand = new AsyncCommand(async d =>
                {
                    _logger.LogInformation($"Component.ADB2C.IntroductionViewModel, Excecuting SignUpCommand command");
                    if (!this._networkService.IsConnected)
                    {
                        this._logger.LogInformation($"Internet not connected hence showing no internet screen");
                        // Offline taps go to the no-internet page and never invoke the supplied
                        // command.
                        await this._navigationService.NavigateAsync(Constants.NoInternetPageViewPath);
                        return;
                    }
                    this.IsBusy = true;
                    await signUpCommand.ExecuteAsync(d);
                    this.IsBusy = false;

                    _logger.LogInformation($"Component.ADB2C.IntroductionViewModel, SignUpCommand command executed");
                });
            }

            // A new command is created on every navigation, but _count lives on the instance, so
            // taps still accumulate across visits.
            this.ChangeConfigCommand = new AsyncCommand(async d =>
            {
                await OnChangeConfigCommand();
            });

            _logger.LogInformation($"Component.ADB2C.IntroductionViewModel, OnNaigatedTo-End");
        }

        private async Task OnChangeConfigCommand()
        {
            // Taps 1 to 5 only advance the counter (1→2 … 5→6), so the sixth tap is the first that
            // reaches the feature check.
            if (_count < 6)
            {
                _count++;
                return;
            }

            var status = await _applicationFeatureService.GetApplicationFeatureStatus(FeatureToggleKeys.DisableEnvSelection);
            // Selection counts as disabled when the DisableEnvSelection feature is Enabled, unless
            // the app is configured as an alpha build. For example, feature Enabled with
            // IsAppAlphaBuild false keeps it disabled, while IsAppAlphaBuild true re-enables it.
            var isDisabled = status == FeatureStatus.Enabled;
            if (isDisabled)
            {
                isDisabled = !await _configurationService.GetConfiguration<bool>(ConfigurationKeys.IsAppAlphaBuild);
            }

            if (isDisabled)
            {
                // The counter is not reset on this path, so every later tap repeats the feature
                // check immediately.
                return;
            }

            _count = 1;
            var configs = await this._backendConfigurationService.GetConfigs();

            // A null or empty list skips the sheet entirely.
            if (configs?.Any() == true)
            {
                _logger.LogInformation($"Component.ADB2C.IntroductionViewModel, displaying backend config change dialog");
                var allEnvsText = configs.Select(x => x.Environment.ToString());
                var selectedEnv = await _alertService.DisplayAlertSheet(_localizationService.GetLocalizedString("TelecareCodeSetup_BackendType"), allEnvsText.ToArray());

                // The sheet returns display text, so the choice is matched back by the
                // environment's string form. A cancel or unmatched reply leaves selectedConfig
                // null and changes nothing. With duplicate names, the first match wins.
                var selectedConfig = configs.FirstOrDefault(x => x.Environment.ToString() == selectedEnv);

                var ok = _localizationService.GetLocalizedString("Ok");

                if (selectedConfig != null)
                {
                    _logger.LogInformation($"Component.ADB2C.IntroductionViewModel, backend configuration changed to {selectedConfig.Environment}");
                    // Activation and the confirmation alert run concurrently, so the alert can
                    // appear before activation finishes; the method waits for both.
                    await Task.WhenAll(_activeBackendConfigurationService.SetBackendConfigurationActive(selectedConfig),
                        _alertService.DisplayAlert(string.Empty, $"Selected configuration is {selectedConfig.Environment}", ok));
                }
            }

        }
    }
}
