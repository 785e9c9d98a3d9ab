/*
 * Serves the remote control's requests for navigation, alerts, the feature switch and the program
 * list. Connection events arrive through the handler subscribed in the constructor and reach
 * ProgramClientHelper as a read from the master side. They then leave as a Refresh event with no
 * tab reset. The program bar depends on that same list, so it stays hidden until stored selectable
 * rows or a first read fill it.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Contracts.Models;
using Component.HearingAidConnection.Abstractions;
using Microsoft.Extensions.Logging;
using RENBEVIA.Foundation.Audio.Abstractions.Exception;
using RENBEVIA.Foundation.General;
using SELLATIX.Apps.Component.RemoteControl.Contracts;

namespace DRALADEX
{
    /// <summary>
    /// What the remote control asks of the app: the wellbeing and debug pages, the tone error,
    /// the program bar and the home screen's refresh. When the hearing aids connect it lists their
    /// programs; each change of the connection refreshes the home screen.
    /// </summary>
    public class RemoteControlClientHelper : IRemoteControlClientHelper
    {
        public const string HomeViewPath = "/remotecontrol";
        private readonly INavigationService _navigationService;
        private readonly IAlertService _alertService;
        private readonly ILocalizationService _localizationService;
        private readonly IApplicationFeatureService _applicationFeatureService;
        private readonly IBleHearingSystemProvider _bleHearingSystemProvider;
        /// <summary>
        /// The same singleton the App exposes as IProgramClientHelper, so programs set here are the
        /// ones the remote control lists.
        /// </summary>
        private readonly ProgramClientHelper _programClientHelper;
        private readonly ILogger<RemoteControlClientHelper> _logger;

        public RemoteControlClientHelper(INavigationService navigationService,
            IAlertService alertService,
            ILocalizationService localizationService,
            IApplicationFeatureService applicationFeatureService,
            IConnectionStateProvider connectionStateProvider,
            IBleHearingSystemProvider bleHearingSystemProvider,
            ProgramClientHelper programClientHelper,
            ILogger<RemoteControlClientHelper> logger)
        {
            _navigationService = navigationService;
            _alertService = alertService;
            _localizationService = localizationService;
            _applicationFeatureService = applicationFeatureService;
            _bleHearingSystemProvider = bleHearingSystemProvider;
            _programClientHelper = programClientHelper;
            _logger = logger;
            // There is no unsubscribe: the helper is a singleton, and changes before it is first
            // resolved are not seen.
            connectionStateProvider.ConnectionStateChanged += OnConnectionStateChanged;
        }

        /// <summary>
        /// The argument tells the remote control whether to return to its default tab.
        /// </summary>
        public event EventHandler<bool> Refresh;

        /// <summary>
        /// The brand's switch; the brand's services answer at once.
        /// </summary>
        public bool IsRunDevice => _applicationFeatureService.GetApplicationFeatureStatus("IsRunDevice").GetAwaiter().GetResult() == FeatureStatus.Enabled;

        /// <summary>
        /// Wellbeing is a tab of the home screen, beside the remote control: the shortcut shows it.
        /// </summary>
        public Task OpenNormeVanAsync()
        {
            ((HomePage)((Xamarin.Forms.NavigationPage)Xamarin.Forms.Application.Current.MainPage).RootPage).ShowTab(Component.Wellbeing.Contracts.NavigationPaths.MainMenu);
            // The tab switch above runs synchronously and needs the main page to be a
            // NavigationPage whose root is the HomePage; any other shape throws on the casts.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Logs the exception, then shows the localized text, title and OK label in the order
        /// CreateAlert takes them.
        /// </summary>
        public Task DisplayToneStatusErrorAsync(ToneStatusException toneStatusException)
        {
            _logger.LogError(toneStatusException, "Tone status error");
            return _alertService.CreateAlert(_localizationService.GetLocalizedString("ToneStatus_Error_Text"), _localizationService.GetLocalizedString("ToneStatus_Error_Title"), _localizationService.GetLocalizedString("Ok"));
        }

        /// <summary>
        /// Shown once the hearing aids' programs are known.
        /// </summary>
        public Task<bool> IsProgramBarVisible() => Task.FromResult(_programClientHelper.Programs.Any());

        /// <summary>
        /// The App passes true when it shows the home screen; connection changes pass false.
        /// </summary>
        public void RefreshComponent(bool shouldResetToDefaultTab) => Refresh?.Invoke(this, shouldResetToDefaultTab);

        public Task OpenDebugPage() => _navigationService.NavigateAsync(Core.DebugPages.Startup.DebugPagePath);

        /// <summary>
        /// In any state but connected with a hearing system, or after a failed read, the program
        /// list keeps its last contents.
        /// </summary>
        private async void OnConnectionStateChanged(object sender, ConnectionStateEventArgs args)
        {
            var hearingSystem = _bleHearingSystemProvider.BleHearingSystem;
            if (args.ConnectionState == ConnectionState.Connected && hearingSystem != null)
            {
                try
                {
                    // Asks the master side only and replaces the whole list in the order it
                    // returns.
                    _programClientHelper.SetPrograms(await hearingSystem.Program().GetProgramsAsync(hearingSystem.MasterSide, CancellationToken.None));
                }
                catch (AppBaseException exception)
                {
                    _logger.LogError(exception, "The hearing aids' programs could not be read");
                }
            }

            // Raised after every connection change, whatever the read's outcome.
            RefreshComponent(false);
        }
    }
}
