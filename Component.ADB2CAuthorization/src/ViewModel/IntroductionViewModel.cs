/*
 * Backs the introduction page. It wraps a sign-up command passed in through navigation parameters
 * with a connectivity check and a busy flag, and exposes a tap-counted command for switching
 * backend environments. OnNavigatedTo must run before the commands exist: it builds SignUpCommand
 * only when the parameters hold an IAsyncCommand under "SignUpCommand", and it always builds
 * ChangeConfigCommand. The change-config command does nothing until its sixth invocation, then
 * checks a feature toggle and an alpha-build flag before offering an environment picker. Choosing
 * an environment activates that backend configuration and shows a confirmation alert. Subclasses
 * reuse the protected services and override OnNavigatedTo.
 */
using Component.ADB2CAuthorization.Model;
using Component.ADB2CAuthorization.Service;
using Component.Command;
using Component.Contracts;
using Component.Contracts.Commands;
using Component.Contracts.Models;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Component.Onboarding.ViewModels;
using ICommand = System.Windows.Input.ICommand;
using IAlertService = Component.ADB2CAuthorization.Service.IAlertService;

namespace Component.ADB2CAuthorization.ViewModel
{
    public class IntroductionViewModel : BaseViewModel, INavigatedAware
    {
        protected readonly ILogger<IntroductionViewModel>        _logger;
        protected readonly IActiveBackendConfigurationService    _activeBackendConfigurationService;
        protected readonly IBackendConfigurationService          _backendConfigurationService;
        protected readonly IAlertService                         _alertService;
        protected readonly ILocalizationService                  _localizationService;
        protected readonly INetworkService                       _networkService;
        protected readonly INavigationService                    _navigationService;
        protected readonly IConfigurationService                 _configurationService;
        private readonly   IApplicationFeatureService            _applicationFeatureService;
        private            bool           isBusy;
        private            ICommand       signUpCommand;
        private            ICommand       changeConfigCommand;
        
        public ICommand SignUpCommand
        {
            get => signUpCommand;
            set => SetValue(ref signUpCommand, value);
        }

        public ICommand ChangeConfigCommand
        {
            get => changeConfigCommand;
            private set => SetValue(ref changeConfigCommand, value);
        }

        public bool IsBusy
        {
            get => isBusy;
            set => SetValue(ref isBusy, value);
        }

        private bool _isGuestModeAccessible;
        public bool IsGuestModeAccessible
        {
            get => _isGuestModeAccessible;
            set => SetValue(ref _isGuestModeAccessible, value);
        }

        private string _headerText;
        public string HeaderText
        {
            get => _headerText;
            set => SetValue(ref _headerText, value);
        }

        private bool _isHeaderTextVisible;
        public bool IsHeaderTextVisible
        {
            get => _isHeaderTextVisible;
            set => SetValue(ref _isHeaderTextVisible, value);
        }
        /// <summary>
        /// Counts change-config invocations, starting at 1. As a field it survives repeated
        /// OnNavigatedTo calls, and it is reset only when the picker path is reached.
        /// </summary>
        private int _count = 1;

        public IntroductionViewModel(ILogger<IntroductionViewModel>      logger,
                                     IActiveBackendConfigurationService activeBackendConfigurationService,
                                     IBackendConfigurationService       backendConfigurationService,
                                     IAlertService                      alertService,
                                     ILocalizationService               localizationService,
                                     INetworkService                    networkService,
                                     INavigationService                 navigationService,
                                     IConfigurationService              configurationService,
                                     IApplicationFeatureService         applicationFeatureService)
        {
            _logger                            = logger;
            _activeBackendConfigurationService = activeBackendConfigurationService;
            _backendConfigurationService       = backendConfigurationService;
            _alertService                      = alertService;
            _localizationService               = localizationService;
            _networkService                    = networkService;
            _navigationService                 = navigationService;
            _configurationService              = configurationService;
            _applicationFeatureService         = applicationFeatureService;
        }

        public virtual void OnNavigatedTo(INavigationParameters parameters)
        {
            _logger.LogInformation("Component.ADB2C.IntroductionViewModel, OnNavigatedTo-Start");
            
            // If the key is missing or holds another type, SignUpCommand is left as it was, which
            // is null on a first navigation.
            if(parameters.TryGetValue("SignUpCommand", out IAsyncCommand command))
            {
                SignUpCommand = new AsyncCommand(async d =>
                {
                    _logger.LogInformation("Component.ADB2C.IntroductionViewModel, Excecuting SignUpCommand command");


                    // When offline, the wrapped command is never run and IsBusy is not touched;
                    // the user is sent to the no-internet page instead.
                    if(!_networkService.IsConnected)
                    {
                        _logger.LogInformation("Internet not connected hence showing no internet screen");

                        await _navigationService.NavigateAsync(Constants.NoInternetPageViewPath);

                        return;
                    }

                    // IsBusy brackets the awaited wrapped command so the page can show progress
                    // while it runs.
                    IsBusy = true;

                    await command.ExecuteAsync(d);

                    IsBusy = false;

                    _logger.LogInformation("Component.ADB2C.IntroductionViewModel, SignUpCommand command executed");
                });
            }

            // Rebuilt on each navigation, but the tap count in _count carries over.
            ChangeConfigCommand = new AsyncCommand(async d => { await OnChangeConfigCommand();  });
            _logger.LogInformation("Component.ADB2C.IntroductionViewModel, OnNaigatedTo-End");
        }
        
        private async Task OnChangeConfigCommand()
        {
            // Trace: _count starts at 1. Invocations one to five raise it to 6 and return. The
            // sixth invocation sees 6 and falls through to the checks below.
            if(_count < 6)
            {
              _count++;
              return;
            }
            
            var featureStatus       = await _applicationFeatureService.GetApplicationFeatureStatus(FeatureToggleKeys.DisableEnvSelection);
            // Selection counts as disabled when the DisableEnvSelection toggle is reported as
            // Enabled.
            var isSelectionDisabled = featureStatus == FeatureStatus.Enabled;
            if(isSelectionDisabled)
            {
                // An alpha build overrides the toggle: if IsAppAlphaBuild is true, selection is
                // allowed again.
                isSelectionDisabled = !await _configurationService.GetConfiguration<bool>(ConfigurationKeys.IsAppAlphaBuild);
            }
            // Returns without resetting _count, so every later invocation repeats the toggle check
            // at once instead of needing six more.
            if(isSelectionDisabled)
            {
                return;
            }

            // Reset so that another six invocations are needed to reach the picker again.
            _count = 1;
            
            var configs = await _backendConfigurationService.GetConfigs();
            
            // A null or empty config list shows nothing, though the counter has already been
            // reset.
            if(configs?.Any() ?? false)
            {
               _logger.LogInformation("Component.ADB2C.IntroductionViewModel, displaying backend config change dialog");

                // Show alert sheet
                var  environmentTypes = configs.Select(x => x.Environment.ToString());
                var  message          = _localizationService.GetLocalizedString("TelecareCodeSetup_BackendType");
                var  selectedEnv      = await _alertService.DisplayAlertSheet(message, environmentTypes.ToArray());
                // Matches the picked label back to a config by its environment string; a dismissed
                // sheet or an unmatched label yields null, and nothing changes.
                var  selectedConfig   = configs.FirstOrDefault(x => x.Environment.ToString() == selectedEnv);
                var  okText           = _localizationService.GetLocalizedString("Ok");
                
                if(selectedConfig != null)
                {
                    _logger.LogInformation($"Component.ADB2C.IntroductionViewModel, backend configuration changed to {selectedConfig.Environment}");
                    
                    // Activation and the confirmation alert run concurrently, so the alert can
                    // appear before activation has finished.
                    await Task.WhenAll(
                        _activeBackendConfigurationService.SetBackendConfigurationActive(selectedConfig),
                        _alertService.DisplayAlert(string.Empty, $"Selected configuration is {selectedConfig.Environment}", okText)
                    );
                }
            }
        }
    }
}
