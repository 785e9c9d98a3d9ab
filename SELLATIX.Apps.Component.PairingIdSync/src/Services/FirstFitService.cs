/*
 * Starts each HI setup flow (fitting, fine tuning, loudness adjustment and redo fitting) in three
 * steps: reset that flow's success flag in the configuration service, open the view at
 * Constants.EasyFitIntroductionViewPath with a HiSetUpFeature navigation parameter, then attach a
 * ConfigurationChanged handler that waits for the flag to be reported. Each handler detaches
 * itself when its key appears and passes the value to the caller's callback, so results arrive
 * through callbacks rather than through the returned tasks. Separately, ShowRestartHiPromptAsync
 * reads IsHiRenamed and, when it is set, shows a restart popup whose confirm command completes the
 * awaited task. The configuration service is the shared state that carries both the resets and the
 * completion reports.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Component.Command;
using Component.Contracts;
using Component.Contracts.Models;
using Component.Core.Navigation;
using Microsoft.Extensions.Logging;
using SELLATIX.Apps.Component.PairingIdSync.Model;
using SELLATIX.Apps.Component.PairingIdSync.ViewModel;

namespace SELLATIX.Apps.Component.PairingIdSync.Services
{
    public class FirstFitService : IFirstFitService
    {
        private readonly IPopupNavigationService _popupNavigationService;
        private readonly ILogger<FirstFitService> _logger;
        private readonly ILocalizationService _localizationService;
        private readonly IConfigurationService _configurationService;
        private readonly RestartHiInformationViewModel _restartHiInformationViewModel;
        private readonly INavigationService _navigationService;

        /// <summary>
        /// Replaced on every prompt creation, so it holds only the latest prompt's command.
        /// </summary>
        public ICommand ConfirmCommand { get; private set; }

        public FirstFitService(IPopupNavigationService popupNavigationService, ILogger<FirstFitService> logger, ILocalizationService localizationService, IConfigurationService configurationService,
            RestartHiInformationViewModel restartHiInformationViewModel, INavigationService navigationService)
        {
            _popupNavigationService = popupNavigationService;
            _logger = logger;
            _localizationService = localizationService;
            _configurationService = configurationService;
            _restartHiInformationViewModel = restartHiInformationViewModel;
            _navigationService = navigationService;
        }

        /// <summary>
        /// Returns false at once, showing nothing, when IsHiRenamed is false. When it is true, the
        /// task stays pending until the user confirms the popup and then yields true.
        /// </summary>
        public async Task<bool> ShowRestartHiPromptAsync()
        {
            var isHiReNamed = await _configurationService
                .GetConfiguration<bool>(ConsumedConfigurationKeys.IsHiRenamed);

            if(isHiReNamed)
            {
                _logger.LogInformation("Showing restart hi information popup as HI renaming was successful.");

                var restartInformationHeader = _localizationService.GetLocalizedString("ConfigurationComplete_Title");
                var restartInformationMessage = _localizationService.GetLocalizedString("ConfigurationComplete_Message");
                return await CreateRestartHiPrompt(restartInformationHeader, restartInformationMessage);
            }
            _logger.LogInformation("No Showing restart hi information popup as HI renaming was failed somehow.");
            return false;
        }

        /// <summary>
        /// Turns the popup's button into an awaitable result. The TaskCompletionSource is completed
        /// only inside ConfirmCommand, so the method waits first for ShowPopupAsync and then for
        /// the confirm tap. No path sets false or cancels, so the result is always true. Example:
        /// the user taps OK, the popup is removed, the task gets true, and ShowRestartHiPromptAsync
        /// returns true.
        /// </summary>
        private async Task<bool> CreateRestartHiPrompt(string title, string message)
        {
            _logger.LogInformation("Creating restart hi pop up");
            var tcs = new TaskCompletionSource<bool>();
            ConfirmCommand = new AsyncCommand(async (inputParameter) =>
            {
                _logger.LogInformation("Restart Hi Okay button clicked");
                // The popup is removed before the task completes, so the awaiting caller resumes
                // with the popup already gone.
                await _popupNavigationService.RemovePopupAsync(true);
                // A second run of the command finds the task completed and leaves it so.
                tcs.TrySetResult(true);
                _logger.LogInformation("Restart Hi okay button execution ended");
            });

            // The injected view model is filled in place, so an earlier prompt's title, message
            // and command are overwritten before the popup below is shown with it.
            _restartHiInformationViewModel.Title = title;
            _restartHiInformationViewModel.Message = message;
            _restartHiInformationViewModel.ConfirmCommand = ConfirmCommand;

            await _popupNavigationService.ShowPopupAsync("view/restartHiInformationView", _restartHiInformationViewModel, true);
            
            return await tcs.Task;
        }

        /// <summary>
        /// Returns once the intro view is set as root and the handler is attached, not when fitting
        /// ends. Results come through onSetupComplete, called only with true, or through
        /// onBackButtonCommand. When setup is already complete and repair is false, the method only
        /// clears the back-button flag: there is no navigation and no handler, and neither callback
        /// ever runs.
        /// </summary>
        public async Task StartFitting(Action<bool> onSetupComplete, Action onBackButtonCommand, bool repair = false)
        {
            var fittingConfigurationKey = ConfigurationKeys.IsWebConfigurationSuccess;
            var backButtonConfigurationKey = ConfigurationKeys.IsBackButtonClicked;
            // The success flag is reset only when the setup runs, so an already completed setup
            // is not repeated unless repair is requested.
            var isHiSetupCompleted = await _configurationService.GetConfiguration<bool>(fittingConfigurationKey);
            // Cleared on every call, whether or not the setup flow runs.
            await _configurationService.SetConfiguration(ConfigurationKeys.IsBackButtonClicked, false);
            if (repair || !isHiSetupCompleted)
            {
                await _configurationService.SetConfiguration(ConfigurationKeys.IsWebConfigurationSuccess, false);

                // Allows device reselection while the fitting flow is open. The handler turns this
                // off again on the first configuration change of any key, not only the two keys it
                // checks.
                await _configurationService.SetConfiguration(ConfigurationKeys.IsReselectionOfDeviceAllowed, true);
                INavigationParameters parameters = new NavigationParameters();
                // HiSetupViewModel.OnNavigatedTo reads this same key name to choose which URL to
                // build.
                parameters.Add("HiSetUpFeature", HiSetUpFeature.Fitting);
                await _navigationService.SetRootView(Constants.EasyFitIntroductionViewPath, parameters, true);

                // Runs for every configuration change while attached. Fitting completes only on a
                // reported true; a reported false leaves the handler attached. The two checks are
                // independent, so one event carrying both keys as true calls both callbacks.
                // Detaching works because the local function converts to an equal delegate within
                // this call, while handlers left from earlier calls stay separate.
                void ConfigurationChangedEventHandler(object s, ConfigurationChangedEventArgs e)
                {
                    _configurationService.SetConfiguration(ConfigurationKeys.IsReselectionOfDeviceAllowed, false);
                    if (e.TryGetValue(fittingConfigurationKey, out bool isHiFittingCompleted) && isHiFittingCompleted)
                    {
                        _configurationService.ConfigurationChanged -= ConfigurationChangedEventHandler;
                        onSetupComplete?.Invoke(isHiFittingCompleted);
                    }
                    if (e.TryGetValue(backButtonConfigurationKey, out bool isBackButtonClicked) && isBackButtonClicked)
                    {
                        _configurationService.ConfigurationChanged -= ConfigurationChangedEventHandler;
                        onBackButtonCommand?.Invoke();
                        // Reset after the handler has detached, so this write cannot re-enter it.
                        // The returned task is discarded, so the handler does not wait for the
                        // write.
                        _ = _configurationService.SetConfiguration(ConfigurationKeys.IsBackButtonClicked, false);
                    }
                }
                // Attached after the resets and navigation above, so only changes raised from here
                // on reach the handler.
                _configurationService.ConfigurationChanged += ConfigurationChangedEventHandler;
            }
        }
        /// <summary>
        /// Unlike StartFitting, this always resets and navigates, pushing the view with
        /// NavigateAsync rather than replacing the root. It completes on any reported value of
        /// IsFineTuningSuccess, true or false. Example: a later write of false calls
        /// onSetupComplete(false) and detaches the handler.
        /// </summary>
        public async Task StartFineTuning(Action<bool> onSetupComplete)
        {
            var fineTuningConfigurationKey = ConfigurationKeys.IsFineTuningSuccess;
            await _configurationService.SetConfiguration(fineTuningConfigurationKey, false);

            INavigationParameters parameters = new NavigationParameters();
            parameters.Add("HiSetUpFeature", HiSetUpFeature.FineTuning);
            await _navigationService.NavigateAsync(Constants.EasyFitIntroductionViewPath, parameters);

            void ConfigurationChangedEventHandler(object s, ConfigurationChangedEventArgs e)
            {
                if (e.TryGetValue(fineTuningConfigurationKey, out bool isFineTuningCompleted))
                {
                    _configurationService.ConfigurationChanged -= ConfigurationChangedEventHandler;
                    onSetupComplete ?.Invoke(isFineTuningCompleted);
                }
            }
            _configurationService.ConfigurationChanged += ConfigurationChangedEventHandler;
        }

        /// <summary>
        /// Follows the same pattern as StartFineTuning, with IsAdjustLoudnessSuccess and the
        /// AdjustLoudness feature; any reported value ends the wait.
        /// </summary>
        public async Task StartAdjustLoudness(Action<bool> onSetupComplete)
        {
            var loudnessConfigurationKey = ConfigurationKeys.IsAdjustLoudnessSuccess;
            await _configurationService.SetConfiguration(loudnessConfigurationKey, false);
            
            INavigationParameters parameters = new NavigationParameters();
            parameters.Add("HiSetUpFeature", HiSetUpFeature.AdjustLoudness);
            await _navigationService.NavigateAsync(Constants.EasyFitIntroductionViewPath, parameters);

            void ConfigurationChangedEventHandler(object s, ConfigurationChangedEventArgs e)
            {
                if (e.TryGetValue(loudnessConfigurationKey, out bool isLoudnessAdjustmentCompleted))
                {
                    _configurationService.ConfigurationChanged -= ConfigurationChangedEventHandler;
                    onSetupComplete?.Invoke(isLoudnessAdjustmentCompleted);
                }
            }
            _configurationService.ConfigurationChanged += ConfigurationChangedEventHandler;
        }

        /// <summary>
        /// Sets IsRedoFittingStarted to true for the whole flow, and the handler clears it when
        /// IsWebConfigurationSuccess is reported with either value. With repair true, the intro
        /// view becomes the new root instead of being pushed onto the stack.
        /// </summary>
        public async Task StartRedoFitting(Action<bool> onSetupComplete, bool repair = false)
        {
            var fittingConfigurationKey = ConfigurationKeys.IsWebConfigurationSuccess;
            await _configurationService.SetConfiguration(fittingConfigurationKey, false);
            await _configurationService.SetConfiguration(ConfigurationKeys.IsRedoFittingStarted, true);

            INavigationParameters parameters = new NavigationParameters();
            parameters.Add("HiSetUpFeature", HiSetUpFeature.RedoFitting);
            if(repair) 
            {
                await _navigationService.SetRootView(Constants.EasyFitIntroductionViewPath, parameters, true);
            }
            else
            {
                await _navigationService.NavigateAsync(Constants.EasyFitIntroductionViewPath, parameters);
            }

            void ConfigurationChangedEventHandler(object s, ConfigurationChangedEventArgs e)
            {
                if (e.TryGetValue(fittingConfigurationKey, out bool isRedoFittingCompleted))
                {
                    _configurationService.SetConfiguration(ConfigurationKeys.IsRedoFittingStarted, false);
                    _configurationService.ConfigurationChanged -= ConfigurationChangedEventHandler;
                    onSetupComplete?.Invoke(isRedoFittingCompleted);
                }
            }
            _configurationService.ConfigurationChanged += ConfigurationChangedEventHandler;
        }
    }
}
