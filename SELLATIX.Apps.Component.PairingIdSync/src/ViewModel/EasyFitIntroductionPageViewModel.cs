/*
 * Backs the introduction page shown before hearing instrument setup. The constructor starts an
 * unawaited check that shows the back button only for the Orion brand when device reselection is
 * allowed. OnNavigatedTo keeps the incoming navigation parameters and fills the title, description
 * and button text, choosing by brand and, for Orion, by the requested setup feature. OnAppearing
 * enables Next; running it checks the network, stores an access token in configuration and
 * navigates to the setup view with the same parameters. Back only records in configuration that it
 * was clicked. The brand comes from Startup.BrandIdentifier, so Startup.Configure should have run
 * first.
 */
using Component.Command;
using Component.Contracts;
using Component.ADB2CAuthorization.Service;
using Component.Contracts.Models;
using Microsoft.Extensions.Logging;
using System.Threading.Tasks;
using System.Windows.Input;
using SELLATIX.Apps.Component.PairingIdSync.Extensions;
using SELLATIX.Apps.Component.PairingIdSync.Localization;
using SELLATIX.Apps.Component.PairingIdSync.Model;
using SELLATIX.Apps.Component.PairingIdSync.Services;

namespace SELLATIX.Apps.Component.PairingIdSync.ViewModel
{
    /// <summary>
    /// EasyFitIntroductionPageViewModel
    /// </summary>
    public class EasyFitIntroductionPageViewModel : BaseModel, INavigatedAware
    {
        private readonly ILogger<EasyFitIntroductionPageViewModel> _logger;
        private readonly INavigationService _navigationService;
        private readonly INetworkService _networkService;
        private readonly IErrorDialogService _errorDialogService;
        /// <summary>
        /// OnNavigatedTo fills this and OnNextCommand forwards it; until the page has been
        /// navigated to, it stays null.
        /// </summary>
        private INavigationParameters _navigationParamters;
        private readonly IConfigurationService _configurationService;
        private readonly IAuthenticationService _authenticationService;
        private readonly ILocalizationService _localizationService;
        private bool _canExecute;
        private bool _isBackButtonVisible;
        private string _title;
        private string _description;
        private string _buttonText;
        private bool _isOrion;

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="logger">ILogger</param>
        /// <param name="configurationService">IConfigurationService</param>
        /// <param name="navigationService">INavigationService</param>
        /// <param name="networkService">INetworkService</param>
        /// <param name="errorDialogService">IErrorDialogService</param>
        /// <param name="authenticationService">IAuthenticationService</param>
        /// <param name="localizationService">ILocalizationService</param>
        public EasyFitIntroductionPageViewModel(
            ILogger<EasyFitIntroductionPageViewModel> logger,
            IConfigurationService configurationService,
            INavigationService navigationService,
            INetworkService networkService,
            IErrorDialogService errorDialogService,
            IAuthenticationService authenticationService,
            ILocalizationService localizationService)
        {
            _logger = logger;
            _navigationService = navigationService;
            _networkService = networkService;
            _errorDialogService = errorDialogService;
            _configurationService = configurationService;
            _authenticationService = authenticationService;
            _localizationService = localizationService;
            // The call is not awaited, so the constructor returns before the configuration read
            // finishes, and IsBackButtonVisible may change after the page is bound.
            IsBackButtonVisibleForOrion().FireAndForgetSafeAsync();
        }

        /// <summary>
        /// Sets and gets the CanExecute property value. A change hands the Next button a new
        /// command, which it asks whether it can execute.
        /// </summary>
        public bool CanExecute
        {
            get => _canExecute;
            set
            {
                if (SetProperty(ref _canExecute, value))
                {
                    // NextCommand has no backing field and builds a new AsyncCommand on every
                    // read. Raising its change is the only signal the button gets here, since no
                    // CanExecuteChanged is raised on an existing command instance.
                    OnPropertyChanged(nameof(NextCommand));
                }
            }
        }

        /// <summary>
        /// IsBackButtonVisible
        /// </summary>
        public bool IsBackButtonVisible
        {
            get => _isBackButtonVisible;
            set => SetProperty(ref _isBackButtonVisible, value);
        }

        /// <summary>
        /// Sets and gets the Title property value
        /// </summary>
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        /// <summary>
        /// Sets and gets the Description property value
        /// </summary>
        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        /// <summary>
        /// Sets and gets the ButtonText property value
        /// </summary>
        public string ButtonText
        {
            get => _buttonText;
            set => SetProperty(ref _buttonText, value);
        }

        /// <summary>
        /// Is Orion
        /// </summary>
        public bool IsOrion
        {
            get => _isOrion;
            set => SetProperty(ref _isOrion, value);
        }

        /// <summary>
        /// Next Command
        /// </summary>
        public ICommand NextCommand => new AsyncCommand(_ => OnNextCommand(),CanExecuteNext);

        /// <summary>
        /// Back Command
        /// </summary>
        public ICommand BackCommand => new AsyncCommand(_ => OnBackCommand());

        private async Task IsBackButtonVisibleForOrion()
        {
            var isReselectionOfDeviceAllowed = await _configurationService.GetConfiguration(ConfigurationKeys.IsReselectionOfDeviceAllowed);
            // Both conditions must hold. With reselection allowed but a brand other than Orion, or
            // with Orion but reselection not allowed, the button stays hidden.
            IsBackButtonVisible = isReselectionOfDeviceAllowed && Startup.BrandIdentifier == SELLATIX.Apps.Component.PairingIdSync.Model.BrandDisplayId.Orion;
        }

        private async Task OnNextCommand()
        {
            // Next is disabled first so that repeated taps cannot start a second run while the
            // awaits below are pending.
            CanExecute = false;
            _logger.LogInformation("Executing Setup command");

            if (!_networkService.IsConnected)
            {
                // On the offline path, Next is re-enabled before the dialog so the user can retry
                // once connected. On the success path, it stays disabled until OnAppearing runs
                // again.
                CanExecute = true;
                await _errorDialogService.ShowNetworkErrorDialog();
                return;
            }
            // Read and and Set access token in configuration to use in JavaScript file.
            var token = await _authenticationService.GetToken(PairingIdSync.Config.Adb2cAuthenticationTokenProviderScope, true);
            // If GetToken returns null, null is passed to SetConfiguration for AccessToken.
            await _configurationService.SetConfiguration(ConfigurationKeys.AccessToken, token?.Token);

            // The parameters received in OnNavigatedTo, including any HiSetUpFeature entry, are
            // passed on unchanged to the setup view.
            await _navigationService.NavigateAsync(Constants.HiSetUpViewPath, _navigationParamters);
        }

        private async Task OnBackCommand()
        {
            // Only the flag is written; this command does not navigate or close the page itself.
            await _configurationService.SetConfiguration(ConfigurationKeys.IsBackButtonClicked, true);
        }

        /// <summary>
        /// Executed When Page is navigated to 
        /// </summary>
        /// <param name="parameters">Navigation parameters</param>
        public void OnNavigatedTo(INavigationParameters parameters)
        {
            _logger.LogInformation("SELLATIX.Apps.Component.PairingIdSync.ViewModelHiSetUpIntroductionPageViewModel, OnNavigatedTo-Start");

            _navigationParamters = parameters;

            // Set localization for items
            if (Startup.BrandIdentifier == Model.BrandDisplayId.Orion)
            {
                IsOrion = true;
                // For Orion, the texts are set only when a HiSetUpFeature parameter is present.
                // With null parameters or no such entry, Title, Description and ButtonText keep
                // their earlier values.
                if (parameters != null && parameters.TryGetValue(nameof(HiSetUpFeature), out HiSetUpFeature hiSetUpFeature))
                {
                    SetLocalization(hiSetUpFeature);
                }
            }
            else
            {
                // Every other brand ignores any feature parameter and always shows the generic
                // configure texts.
                IsOrion = false;
                // Set localization for items
                SetLocalizationText(_localizationService.GetLocalizedString(LocalizationKeys.ConfigureHiTitle),
                    _localizationService.GetLocalizedString(LocalizationKeys.ConfigureHiSubTitle),
                    _localizationService.GetLocalizedString(LocalizationKeys.DailySatisfactionQuestionnaireNextButtonTitle));
            }
        }

        private void SetLocalization(HiSetUpFeature hiSetUpFeature)
        {
            // AdjustLoudness, FineTuning and RedoFitting each get their own title and description
            // with the shared EFIntro button text. Every other value falls to default, which uses
            // the fitting texts with the questionnaire Next button title.
            switch (hiSetUpFeature)
            {
                case HiSetUpFeature.AdjustLoudness:
                    SetLocalizationText(_localizationService.GetLocalizedString(LocalizationKeys.EFIntroAdjustLoudnessTitle),
                        _localizationService.GetLocalizedString(LocalizationKeys.EFIntroAdjustLoudnessDescription),
                        _localizationService.GetLocalizedString(LocalizationKeys.EFIntroButtonText));
                    break;
                case HiSetUpFeature.FineTuning:
                    SetLocalizationText(_localizationService.GetLocalizedString(LocalizationKeys.EFIntroFineTuningTitle),
                        _localizationService.GetLocalizedString(LocalizationKeys.EFIntroFineTuningDescription),
                        _localizationService.GetLocalizedString(LocalizationKeys.EFIntroButtonText));
                    break;
                case HiSetUpFeature.RedoFitting:
                    SetLocalizationText(_localizationService.GetLocalizedString(LocalizationKeys.EFIntroRedoFittingTitle),
                        _localizationService.GetLocalizedString(LocalizationKeys.EFIntroRedoFittingDescription),
                        _localizationService.GetLocalizedString(LocalizationKeys.EFIntroButtonText));
                    break;
                default:
                    SetLocalizationText(_localizationService.GetLocalizedString(LocalizationKeys.EFIntroFittingTitle),
                    _localizationService.GetLocalizedString(LocalizationKeys.EFIntroFittingDescription),
                    _localizationService.GetLocalizedString(LocalizationKeys.DailySatisfactionQuestionnaireNextButtonTitle));
                    break;
            }
        }

        private void SetLocalizationText(string title, string description, string buttonText)
        {
            Title = title;
            Description = description;
            ButtonText = buttonText;
        }

        private bool CanExecuteNext(object obj)
        {
            // The command parameter is ignored; the answer depends only on CanExecute.
            return CanExecute;
        }

        /// <summary>
        /// Executed when page is appearing
        /// </summary>
        public void OnAppearing()
        {
            // Apart from the offline path in OnNextCommand, this is the only place Next is
            // re-enabled. A page returned to after a successful Next becomes usable again here.
            CanExecute = true;
        }
    }
}
