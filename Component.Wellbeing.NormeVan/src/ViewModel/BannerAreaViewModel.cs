/*
 * Decides which single warning banner the wellbeing screen shows (Bluetooth off, hearing aids not
 * connected, or guest user) and exposes the commands behind the banners' actions. The constructor
 * only stores services and queues Initialize through the task service. Initialize subscribes to
 * adapter, connection and configuration changes, seeds the connection state, builds the commands
 * and runs a first evaluation. Every later change goes into EvaluateBannersVisibility, which
 * rechecks the three conditions in priority order and sets all three flags together, so at most
 * one banner is visible at a time.
 */
using Component.ADB2CAuthorization.Forms;
using Component.ADB2CAuthorization.Forms.Services;
using Component.Command;
using Component.Contracts;
using Component.Contracts.Commands;
using Component.Contracts.Models;
using Component.HearingAidConnection.Abstractions;
using Component.Wellbeing.NormeVan.Services;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;
using RENBEVIA.Foundation.Bluetooth.Abstractions;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;

namespace Component.Wellbeing.NormeVan.ViewModel
{
    public class BannerAreaViewModel : ViewModelBase
    {
        private readonly IConnectionStateProvider _connectionStateProvider;
        private readonly IAdapter _bleAdapter;
        private readonly ISettingPageService _settingPageService;
        private readonly IAuthorizationService _authorizationService;
        private readonly IUIContextProvider _uiContextProvider;
        private readonly IDataTrackingService _dataTrackingService;
        private readonly IGuestModeService _guestModeService;
        private readonly IConfigurationService _configurationService;
        private readonly ILogger<BannerAreaViewModel> _logger;
        private ICommand _navigateToLoginUserCommand;
        private ICommand _navigateToSettingsMenuCommand;
        private bool _showBluetoothNotTurnedOnBanner;
        private bool _showGuestUserBanner;
        private bool _showHearingAidsNotConnectedBanner;
        /// <summary>
        /// Overwritten from the provider in Initialize and from each connection event; the
        /// Disconnected start value holds only until then.
        /// </summary>
        private ConnectionState _bleConnectionStatus = ConnectionState.Disconnected;

        /// <summary>
        /// Inside this class the three Show flags are written only through SetBannerVisibility,
        /// which sets them as a group.
        /// </summary>
        public bool ShowHearingAidsNotConnectedBanner
        {
            get =>
                _showHearingAidsNotConnectedBanner;
            set { SetValue(ref _showHearingAidsNotConnectedBanner, value); }
        }

        public bool ShowBluetoothNotTurnedOnBanner
        {
            get =>
                _showBluetoothNotTurnedOnBanner;
            set { SetValue(ref _showBluetoothNotTurnedOnBanner, value); }
        }

        public bool ShowGuestUserBanner
        {
            get =>
                _showGuestUserBanner;
            set { SetValue(ref _showGuestUserBanner, value); }
        }

        /// <summary>
        /// Both commands are built in Initialize, so they are null until that has run.
        /// </summary>
        public ICommand NavigateToSettingsMenuCommand
        {
            get => _navigateToSettingsMenuCommand;
            set { SetValue(ref _navigateToSettingsMenuCommand, value); }
        }

        public ICommand NavigateToLoginUser
        {
            get => _navigateToLoginUserCommand;
            set { SetValue(ref _navigateToLoginUserCommand, value); }
        }

        public BannerAreaViewModel(IConnectionStateProvider connectionStateProvider,
                                    IAdapter bleAdapter,
                                    ISettingPageService settingsPageService,
                                    IAuthorizationService authorizationService,
                                    IDataTrackingService dataTrackingService,
                                    ILogger<BannerAreaViewModel> logger,
                                    IUIContextProvider uiContextProvider,
                                    IUiThreadService uiThreadService,
                                    IGuestModeService guestModeService,
                                    ITaskService taskService,
                                    IConfigurationService configurationService) : base(uiThreadService)
        {
            _connectionStateProvider = connectionStateProvider;
            _bleAdapter = bleAdapter;
            _settingPageService = settingsPageService;
            _authorizationService = authorizationService;
            _dataTrackingService = dataTrackingService;
            _logger = logger;
            _uiContextProvider = uiContextProvider;
            _guestModeService = guestModeService;
            _configurationService = configurationService;

            // Initialize is handed to the task service rather than awaited, so the constructor
            // returns before subscriptions and the first evaluation are in place; failures there
            // are logged inside Initialize.
            taskService.Run(Initialize);
        }

        /// <summary>
        /// The new state is stored before reevaluating because HearingAidsNotConnected reads the
        /// field, not the event.
        /// </summary>
        private async void OnConnectionStateChanged(object sender, ConnectionStateEventArgs e)
        {
            _bleConnectionStatus = e.ConnectionState;
            await EvaluateBannersVisibility();
        }

        public override async Task Initialize()
        {
            try
            {
                // Handlers are attached before the current connection state is read, so a change
                // arriving in between is still seen.
                _bleAdapter.AdapterStateChanged += OnBluetoothStateChanged;
                _connectionStateProvider.ConnectionStateChanged += OnConnectionStateChanged;
                _configurationService.ConfigurationChanged += OnConfigurationChanged;
                _bleConnectionStatus = _connectionStateProvider.ConnectionState;

                NavigateToSettingsMenuCommand = new Command.Command(_ => _settingPageService.OpenBluetoothSettingPage());
                // Sign-in through the authorization service runs first; the guest-banner click is
                // tracked only after GetAccessToken completes, and not at all if it throws.
                NavigateToLoginUser = new AsyncCommand(async _ =>
                {
                    await _authorizationService.GetAccessToken(_uiContextProvider);
                    await TrackGuestUserBannerActionClickEvent();
                });
                await EvaluateBannersVisibility();
            }
            catch (Exception)
            {
                _logger.LogInformation("Exception Occurred while initializing BannerAreaViewModel");
            }
        }

        private async void OnConfigurationChanged(object sender, ConfigurationChangedEventArgs e)
        {
            await EvaluateBannersVisibility();
        }

        private async void OnBluetoothStateChanged(object sender, AdapterState e)
        {
            await EvaluateBannersVisibility();
        }

        /// <summary>
        /// The order sets priority. With Bluetooth off, aids disconnected and guest mode on, only
        /// the Bluetooth banner shows. With Bluetooth on, aids connected and guest mode on, only
        /// the guest banner shows. The first two branches send a tracking event on every evaluation
        /// that reaches them, including ones caused by configuration changes.
        /// </summary>
        private async Task EvaluateBannersVisibility()
        {
            if (await IsBluetoothTurnedOff())
            {
                SetBannerVisibility(true);
                await TrackBluetoothWarningBannerEvent();
                return;
            }

            if (HearingAidsNotConnected())
            {
                SetBannerVisibility(false, true);
                await TrackBluetoothWarningBannerEvent();
                return;
            }

            if (await IsInGuestMode())
            {
                SetBannerVisibility(isInGuestMode: true);
                return;
            }

            SetBannerVisibility();
        }

        /// <summary>
        /// Every call sets all three flags, so omitted arguments clear a banner left visible by an
        /// earlier evaluation.
        /// </summary>
        private void SetBannerVisibility(
            bool isBluetoothDisabled = false,
            bool areHearingAidsDisconnected = false,
            bool isInGuestMode = false)
        {
            ShowBluetoothNotTurnedOnBanner = isBluetoothDisabled;
            ShowHearingAidsNotConnectedBanner = areHearingAidsDisconnected;
            ShowGuestUserBanner = isInGuestMode;
        }

        /// <summary>
        /// Any value other than Connected counts as not connected.
        /// </summary>
        private bool HearingAidsNotConnected() =>
            _bleConnectionStatus != ConnectionState.Connected;

        private async Task<bool> IsBluetoothTurnedOff() =>
            !await _bleAdapter.IsBluetoothTurnedOnAsync();

        private Task<bool> IsInGuestMode() => _guestModeService.IsInGuestMode();

        /// <summary>
        /// Sent for both the Bluetooth-off and the hearing-aids-disconnected banner with the same
        /// key and value.
        /// </summary>
        private async Task TrackBluetoothWarningBannerEvent() => await _dataTrackingService.TrackEvent(
            new DataTrackingEvent("WellbeingNormeVan")
            { { "NormeVanBluetoothWarningShown", "Main Activity" } });

        private Task TrackGuestUserBannerActionClickEvent() =>
            _dataTrackingService.TrackEvent(new DataTrackingEvent("WellbeingNormeVan")
            {
                { "NormeVanGuestUserClicksLogInBanner", string.Empty }
            });
    }
}
