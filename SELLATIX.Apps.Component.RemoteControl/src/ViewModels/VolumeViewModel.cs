/*
 * Backs a volume tab: two sliders for left and right hearing-aid volume, a mask-mode switch, a
 * switch that decouples the sliders, a wellbeing icon and commands that open other pages. The
 * constructor creates the commands, gives the sliders default ranges and values, then subscribes
 * to provider, program, wellbeing and mask events. Refresh, which runs on navigation, on a new BLE
 * hearing system and on a user program change, first settles mask mode and then runs Setup, which
 * reads wellbeing state, decoupling rules, slider maxima and current volumes in that order. Slider
 * commands write through WriteVolumeAsync, while device volume events flow back into the sliders
 * through UpdateSliderUi.
 */
namespace SELLATIX.Apps.Component.RemoteControl.ViewModels
{
    using AsyncAwaitBestPractices.MVVM;
    using global::Component.Contracts;
    using global::Component.Contracts.Commands;
    using global::Component.Contracts.Models;
    using global::Component.HearingAidConnection.Abstractions;
    using global::Component.HearingAsAService.ViewModels.ContentViews;
    using global::Component.Wellbeing.Abstractions.Interfaces;
    using global::Component.Wellbeing.Abstractions.Models;
    using Microsoft.Extensions.Logging;
    using SELLATIX.Apps.Component.RemoteControl.Contracts;
    using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;
    using SELLATIX.Apps.Component.RemoteControl.Enums;
    using SELLATIX.Apps.Component.RemoteControl.Exceptions;
    using SELLATIX.Apps.Component.RemoteControl.Helpers.Tab;
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using RENBEVIA.Foundation.Audio.Abstractions.Exception;
    using RENBEVIA.Foundation.Bluetooth.Abstractions;
    using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
    using RENBEVIA.Foundation.General;
    using RENBEVIA.Foundation.Shared.Abstractions;
    using RENBEVIA.Foundation.Shared.Abstractions.Contracts;
    using RENBEVIA.Foundation.Shared.Abstractions.Models;
    using IAsyncCommand = AsyncAwaitBestPractices.MVVM.IAsyncCommand;

    /// <summary>
    /// Gets HearingSystemProvider, ProgramService and Logger from TabViewModel; device events are
    /// attached to whichever BLE hearing system the provider currently exposes.
    /// </summary>
    internal class VolumeViewModel : TabViewModel
    {
        /// <summary>
        /// Preference key for the decoupling choice. SetAdjustIndependentAsync reads it and
        /// AdjustIndependentCommandExecute writes it.
        /// </summary>
        private const string AdjustIndependentlyKey = "adjustIndependentlyKey";
        /// <summary>
        /// Number of OpenDebugCommand invocations that opens the debug page; the counter then
        /// starts again from zero.
        /// </summary>
        private const int NumberOfTaps = 6;
        /// <summary>
        /// Slider maximum used until SetSliderMaxValue reads each side's maximal position. It stays
        /// in place for a side that is absent or whose read throws.
        /// </summary>
        private const int DefaultMaxValue = 15;
        private readonly IMaskService _maskService;
        private readonly IVolumeViewModelHelper _volumeViewModelHelper;
        private readonly IVolumeService _volumeService;
        private readonly IWellbeingComponentStateHandler _wellbeingComponentStateHandler;
        private readonly IRemoteControlClientHelper _remoteControlClientHelper;
        private readonly INavigationService _navigationService;
        private readonly IApplicationFeatureService _applicationFeatureService;
        private readonly IUiThreadService _uiThreadService;
        private bool _adjustIndependentlyEnabled;
        private bool _adjustIndependentlyIsVisible;
        private int _leftMaxVolumeLeft;
        private int _leftSliderValue;

        private int _rightMaxVolumeRight;

        private int _rightSliderValueRight;
        private bool _isMaskModeEnabled;
        private bool _isMaskModeChecked;
        private bool _isMaskModeAvailable;

        /// <summary>
        /// Counts OpenDebugCommand invocations. Only reaching NumberOfTaps resets it, so taps
        /// spread over any length of time add up.
        /// </summary>
        private int _debugTaps = 0;
        private LicenseStatusViewModel _licenseStatusViewModel;
        private ModesBannerViewModel _modesBannerViewModel;
        private bool _isWellbeingIconVisible;

        public VolumeViewModel(
            IHearingSystemProvider hearingSystemProvider,
            ILogger<VolumeViewModel> logger,
            IVolumeService volumeService,
            IProgramService programService,
            IMaskService maskService,
            IVolumeViewModelHelper volumeViewModelHelper,
            IWellbeingComponentStateHandler wellbeingComponentStateHandler,
            IRemoteControlClientHelper remoteControlClientHelper,
            LicenseStatusViewModel licenseStatusViewModel,
            INavigationService navigationService,
            IApplicationFeatureService applicationFeatureService,
            IUiThreadService uiThreadService,
            ModesBannerViewModel modesBannerViewModel) :
            base(hearingSystemProvider, programService, logger)
        {
            _volumeService = volumeService;
            _maskService = maskService;
            _volumeViewModelHelper = volumeViewModelHelper;
            _wellbeingComponentStateHandler = wellbeingComponentStateHandler;
            _remoteControlClientHelper = remoteControlClientHelper;
            _navigationService = navigationService;
            _applicationFeatureService = applicationFeatureService;
            _uiThreadService = uiThreadService;
            LicenseStatusViewModel = licenseStatusViewModel;
            ModesBannerViewModel = modesBannerViewModel;
            // Commands are created before events are subscribed, and the sliders get defaults so
            // they have a range before any device read. Subscribing comes last, once every
            // handler's dependencies are assigned.
            InitializeCommands();
            SetDefaultMaxSliderValues();
            RegisterToEvents();
        }

        public IAsyncCommand MaskCommand { get; set; }

        public bool IsMaskModeEnabled
        {
            get => _isMaskModeEnabled;
            set => Set(ref _isMaskModeEnabled, value);
        }

        public bool IsMaskModeChecked
        {
            get => _isMaskModeChecked;
            set => Set(ref _isMaskModeChecked, value);
        }

        public bool IsMaskModeAvailable
        {
            get => _isMaskModeAvailable;
            set => Set(ref _isMaskModeAvailable, value);
        }

        public LicenseStatusViewModel LicenseStatusViewModel
        {
            get => _licenseStatusViewModel;
            private set => Set(ref _licenseStatusViewModel, value);
        }

        public ModesBannerViewModel ModesBannerViewModel
        {
            get => _modesBannerViewModel;
            private set => Set(ref _modesBannerViewModel, value);
        }

        public IAsyncCommand ProgramListCommand { get; set; }
        public global::Component.Contracts.Commands.ICommand OpenDebugCommand { get; private set; }

        public bool AdjustIndependentlyEnabled
        {
            get => _adjustIndependentlyEnabled;
            set
            {
                // Set is only reached when the value actually differs from the stored one.
                if (value == _adjustIndependentlyEnabled)
                {
                    return;
                }

                Set(ref _adjustIndependentlyEnabled, value);
            }
        }

        public bool AdjustIndependentlyIsVisible
        {
            get => _adjustIndependentlyIsVisible;
            set => Set(ref _adjustIndependentlyIsVisible, value);
        }

        public IAsyncCommand AdjustIndependentCommand { get; set; }

        /// <summary>
        /// Reads the provider's current BLE system on every access instead of caching it. After a
        /// system switch, RegisterBluetoothEvents therefore attaches to the new system.
        /// </summary>
        private IHearingSystem HearingSystem => HearingSystemProvider.BleHearingSystem;

        public int LeftMaxValue
        {
            get => _leftMaxVolumeLeft;
            set => Set(ref _leftMaxVolumeLeft, value);
        }

        public int LeftSliderValue
        {
            get => _leftSliderValue;
            set => Set(ref _leftSliderValue, value);
        }

        public IAsyncCommand LeftSliderValueChangedCommand { get; private set; }

        public int RightMaxValue
        {
            get => _rightMaxVolumeRight;
            set => Set(ref _rightMaxVolumeRight, value);
        }

        public int RightSliderValue
        {
            get => _rightSliderValueRight;
            set => Set(ref _rightSliderValueRight, value);
        }

        public IAsyncCommand RightSliderValueChangedCommand { get; private set; }

        public bool IsWellbeingIconVisible
        {
            get => _isWellbeingIconVisible;
            set => Set(ref _isWellbeingIconVisible, value);
        }

        public IAsyncCommand NormeVanCommand { get; private set; }

        /// <summary>
        /// Runs the refresh of this view before the banner and license-status children are brought
        /// up.
        /// </summary>
        public override async Task OnNavigatedTo()
        {
            await Refresh().ConfigureAwait(true);
            await ModesBannerViewModel.OnNavigatedTo().ConfigureAwait(true);
            await LicenseStatusViewModel.Init().ConfigureAwait(true);
        }

        /// <summary>
        /// Leaving the tab does no work; the event subscriptions made in the constructor stay
        /// active.
        /// </summary>
        public override Task OnNavigatedFrom()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Mask mode is processed before Setup, so mask availability reflects the current program
        /// before volumes are read.
        /// </summary>
        public override async Task Refresh()
        {
            await ProcessMaskMode().ConfigureAwait(true);
            await Setup().ConfigureAwait(true);
        }

        private async Task<ProgramId> GetCurrentProgramId()
        {
            // Stays Unknown when the lookup throws AppBaseException, and that value is then passed
            // on to the mask-support check. Other exception types propagate to the caller.
            ProgramId programId = ProgramId.Unknown;
            try
            {
                programId = await ProgramService.GetCurrentProgramIdAsync(HearingSystemProvider.MasterSide)
                    .ConfigureAwait(true);
            }
            catch (AppBaseException ex)
            {
                Logger.LogError(ex, "AppBaseException at - GetCurrentProgramIdAsync()");
            }

            return programId;
        }

        private void InitializeCommands()
        {
            MaskCommand = new AsyncCommand(OnMaskModeToggle);
            LeftSliderValueChangedCommand = new AsyncCommand(LeftSliderValueChanged);
            RightSliderValueChangedCommand = new AsyncCommand(RightSliderValueChanged);
            AdjustIndependentCommand = new AsyncCommand(AdjustIndependentCommandExecute);
            NormeVanCommand = new AsyncCommand(OnNormeVanCommandTriggeredAsync);
            ProgramListCommand = new AsyncCommand(OnProgramListCommandExecute);
            OpenDebugCommand = new global::Component.Command.AsyncCommand(OpenDebugCommandExecute);
        }

        private async Task OnProgramListCommandExecute()
        {
            await _navigationService.NavigateAsync("SELLATIX.Apps.Component.RemoteControl/view/programlistingview");
        }

        private async Task OnNormeVanCommandTriggeredAsync()
        {
            await _remoteControlClientHelper.OpenNormeVanAsync().ConfigureAwait(true);
        }

        private async Task ProcessMaskMode()
        {
            ProgramId programId = await GetCurrentProgramId().ConfigureAwait(true);
            // Mask support depends on the program active on the master side.
            bool isMaskModeAvailable = await _maskService.IsFeatureSupportedAsync(programId).ConfigureAwait(true);
            // Awaited so IsMaskModeAvailable is already assigned before the check below reads it.
            await _uiThreadService.ExecuteOnUiThread(() => { IsMaskModeAvailable = isMaskModeAvailable; })
                .ConfigureAwait(true);

            Logger.LogInformation(
                $"- ProcessMaskMode - Is Mask Mode Available? : {IsMaskModeAvailable}" +
                $"for Program :{programId}");

            if (!IsMaskModeAvailable)
            {
                // When the program has no mask support, the mask service is told the mode is
                // Normal and the switch's checked and enabled state is left alone here.
                _maskService.NotifyMaskModeChanged(MaskMode.Normal);
                return;
            }

            UpdateMaskMode(_maskService.CurrentMaskMode);
            UpdateMaskModeEnableStatus(_maskService.CurrentMaskEnableStatus);
        }

        private void UpdateMaskModeEnableStatus(MaskEnableStatus maskEnableStatus)
        {
            Logger.LogInformation($"- UpdateMaskModeEnableStatus() - {maskEnableStatus}");

            // The UI-thread call is not awaited, so this method returns before IsMaskModeEnabled
            // changes; callers cannot rely on the property right afterwards.
            _uiThreadService.ExecuteOnUiThread(() =>
            {
                // Enabled only for MaskEnableStatus.Enable; every other status disables the
                // switch.
                IsMaskModeEnabled = maskEnableStatus == MaskEnableStatus.Enable ? true : false;
            }).ConfigureAwait(true);
        }

        private void UpdateMaskMode(MaskMode maskMode)
        {
            Logger.LogInformation($"- UpdateMaskMode() - {maskMode}");

            _uiThreadService.ExecuteOnUiThread(() =>
            {
                // Checked only for MaskMode.Movement; Normal or any other mode shows the switch as
                // off.
                IsMaskModeChecked = maskMode == MaskMode.Movement ? true : false;
            }).ConfigureAwait(true);
        }

        private void OnMaskModeStateChanged(object sender, MaskModeChangedArgs e)
        {
            UpdateMaskMode(e.Mode);
        }

        private void OnMaskEnableStateChanged(object sender, Helpers.EventArgs.MaskEnableStatusChangedEventArgs args)
        {
            UpdateMaskModeEnableStatus(args.MaskEnableStatus);
        }

        private async Task OnMaskModeToggle()
        {
            // While text-to-speech streaming is ongoing, the user only sees the streaming dialog
            // and mask mode is not toggled.
            if (await _maskService.CanBeEnabledAsync().ConfigureAwait(true) == ModeLimitations.TtsIsOngoing)
            {
                await _volumeViewModelHelper.ShowStreamingOngoingDialog().ConfigureAwait(true);
                return;
            }

            // When the helper reports the mask dialog as shown, the mode is toggled without
            // showing it again.
            if (await _volumeViewModelHelper.IsMaskModeDialogShown().ConfigureAwait(true))
            {
                await ToggleMaskMode().ConfigureAwait(true);
                return;
            }

            // Otherwise the switch is shown as off while the dialog is open. It is toggled only
            // after the dialog returns, and the toggle's result then sets the switch.
            UpdateMaskMode(MaskMode.Normal);
            await _volumeViewModelHelper.ShowMaskModeDialog().ConfigureAwait(true);
            await ToggleMaskMode().ConfigureAwait(true);
        }

        private async Task ToggleMaskMode()
        {
            // The switch follows CurrentMaskMode only when the toggle reports success. On false
            // the switch keeps whatever state it had, which after the dialog path is off.
            if (await _maskService.ToggleMaskModeAsync().ConfigureAwait(true))
            {
                UpdateMaskMode(_maskService.CurrentMaskMode);
            }
        }

        private void RegisterToEvents()
        {
            // Device events are attached here only when Bluetooth is available at construction.
            // Systems that appear later are attached through OnBleHearingSystemChanged.
            if (HearingSystemProvider.BluetoothAvailable)
            {
                RegisterBluetoothEvents();
            }

            HearingSystemProvider.BleHearingSystemChanged += OnBleHearingSystemChanged;
            _wellbeingComponentStateHandler.IsActiveChanged += OnWellbeingIsActiveChanged;
            ProgramService.ProgramChangedByUser += OnProgramChangedByUser;
            _maskService.MaskEnableStateChanged += OnMaskEnableStateChanged;
            _maskService.MaskModeStateChanged += OnMaskModeStateChanged;
        }

        private void RegisterBluetoothEvents()
        {
            HearingSystem.Volume().Changed += OnVolumeChanged;
            HearingSystem.DeviceState().ConnectionStatusChanged += OnConnectionStateChanged;
            HearingSystem.Program().Changed += OnProgramChanged;
        }

        /// <summary>
        /// Takes the system to detach from as a parameter, because HearingSystem already returns
        /// the provider's current system.
        /// </summary>
        private void UnRegisterBluetoothEvents(IHearingSystem bleHearingSystem)
        {
            bleHearingSystem.Volume().Changed -= OnVolumeChanged;
            bleHearingSystem.DeviceState().ConnectionStatusChanged -= OnConnectionStateChanged;
            bleHearingSystem.Program().Changed -= OnProgramChanged;
        }

        private void OnWellbeingIsActiveChanged(object sender, IsActiveChangedEventArgs args)
        {
            Logger.LogInformation($"- OnWellbeingIsActiveChanged() - Previous State : {args.PreviousState}" +
                                  $"and New State : {args.NewState}");

            _uiThreadService.ExecuteOnUiThread(() =>
            {
                IsWellbeingIconVisible = args.NewState;
            }).ConfigureAwait(true);
        }

        /// <summary>
        /// Only a program change on the master side re-evaluates mask support. As an async void
        /// handler, exceptions from ProcessMaskMode are not returned to the event raiser.
        /// </summary>
        private async void OnProgramChanged(object sender, ProgramInfoChangedArgs args)
        {
            Logger.LogInformation($"OnProgramChanged() : With Program : {args.ProgramId} " +
                                  $"and Side : {args.Side} ");

            if (args.Side == HearingSystemProvider.MasterSide)
            {
                await ProcessMaskMode().ConfigureAwait(true);
            }
        }

        /// <summary>
        /// Maxima are read before current values, so a slider receives its range before its value.
        /// </summary>
        private async Task Setup()
        {
            // Assigned directly here, while OnWellbeingIsActiveChanged assigns the same property
            // through the UI-thread service.
            IsWellbeingIconVisible = await _wellbeingComponentStateHandler.IsActive().ConfigureAwait(true);
            await SetAdjustIndependentAsync().ConfigureAwait(true);
            await SetSliderMaxValue().ConfigureAwait(true);
            await SetSliderValuesAsync().ConfigureAwait(true);
        }

        private async Task LeftSliderValueChanged()
        {
            await WriteVolumeAsync(LeftSliderValue, Side.Left).ConfigureAwait(true);
        }

        /// <summary>
        /// Three cases: a null new system only detaches the old one, with no refresh. A first
        /// system only attaches. A replacement detaches the old system, attaches the new one, then
        /// runs a full Refresh.
        /// </summary>
        private async void OnBleHearingSystemChanged(object sender, BleHearingSystemChangedEventArgs args)
        {
            Logger.LogInformation("OnBleHearingSystemChanged() : Hearing system changed to " +
                                  $"{args.NewHearingSystem?.ToString()}");
            if (args.NewHearingSystem == null)
            {
                UnRegisterBluetoothEvents(args.OldHearingSystem);
                return;
            }

            if (args.OldHearingSystem != null)
            {
                UnRegisterBluetoothEvents(args.OldHearingSystem);
            }

            RegisterBluetoothEvents();
            await Refresh().ConfigureAwait(true);
        }

        private async void OnConnectionStateChanged(object sender, ConnectionStatusChangedArgs e)
        {
            Logger.LogInformation($"Connection State changed to {e.ConnectionStatus}, side {e.Side}");
            // Setup runs again only when Bluetooth is available and the new status is anything
            // other than Disconnected, for example when a side connects.
            if (!HearingSystemProvider.BluetoothAvailable)
            {
                return;
            }

            if (e.ConnectionStatus == RENBEVIA.Foundation.Bluetooth.Abstractions.Models.ConnectionStatus.Disconnected)
            {
                return;
            }

            await Setup().ConfigureAwait(true);
        }

        private async void OnProgramChangedByUser(object sender, ProgramInfoChangedArgs e)
        {
            // When the master side has a Bluetooth connection, a user program change is ignored
            // here. The refresh and slider reset below run only without that connection.
            if (HearingSystemProvider.BluetoothConnected(HearingSystemProvider.MasterSide))
            {
                return;
            }

            Logger.LogInformation($"Program changed to {e.ProgramId} by user, Now Refreshing Volume view");
            await Refresh().ConfigureAwait(true);
            // After Refresh, each present side's slider is overwritten with the volume service's
            // default value, replacing whatever Setup read.
            var defaultValue = _volumeService.DefaultValue;
            if (HearingSystemProvider.HasSide(Side.Left))
            {
                UpdateSliderUi(defaultValue, Side.Left);
            }

            if (HearingSystemProvider.HasSide(Side.Right))
            {
                UpdateSliderUi(defaultValue, Side.Right);
            }
        }

        private void OnVolumeChanged(object sender, VolumeChangedArgs e)
        {
            Logger.LogInformation($"Volume changed to {e.Volume}," +
                                  $" {HearingSystem.ToString(e.Side)}");

            // Monaural systems, and coupled sliders whose master side is Right, always drive the
            // left slider. Example: binaural, coupled, master Right, and the right aid reports
            // slider value 7, so LeftSliderValue becomes 7. With decoupled sliders the reported
            // side is used.
            var side = (HearingSystemProvider.IsMonaural ||
                !AdjustIndependentlyEnabled && HearingSystemProvider.MasterSide == Side.Right)
                ? Side.Left
                : e.Side;
            // A missing slider value becomes 0.
            UpdateSliderUi(e.Volume.SliderValue.GetValueOrDefault(), side);
        }

        private async Task RightSliderValueChanged()
        {
            await WriteVolumeAsync(RightSliderValue, Side.Right).ConfigureAwait(true);
        }

        private Task AdjustIndependentCommandExecute()
        {
            // Flips the mode, stores it under AdjustIndependentlyKey, then tracks the new value as
            // its string form, "True" or "False".
            AdjustIndependentlyEnabled = !AdjustIndependentlyEnabled;
            _volumeViewModelHelper.SetPreferences(AdjustIndependentlyKey, AdjustIndependentlyEnabled);
            _volumeViewModelHelper.TrackingEventData(
                "AppSetup",
                "VolumeDecoupleAction",
                AdjustIndependentlyEnabled.ToString());
            return Task.CompletedTask;
        }

        private async Task SetAdjustIndependentAsync()
        {
            // The device check runs only when the application feature allows decoupling. Both
            // checks must pass before the switch becomes visible.
            bool adjustIndependentlyPerCondition = await IsUserAllowedToAdjustIndependently().ConfigureAwait(true);
            if (adjustIndependentlyPerCondition)
            {
                adjustIndependentlyPerCondition = await CanAdjustIndependentlyAsync().ConfigureAwait(true);
            }

            if (adjustIndependentlyPerCondition)
            {
                AdjustIndependentlyIsVisible = true;
                // With no stored preference, decoupling starts enabled.
                AdjustIndependentlyEnabled = _volumeViewModelHelper.GetPreferences(AdjustIndependentlyKey, true);
            }
            else
            {
                AdjustIndependentlyIsVisible = false;
                // When not allowed, the switch is hidden and forced off, so WriteVolumeAsync
                // writes to both sides.
                AdjustIndependentlyEnabled = false;
            }
        }

        private async Task<bool> CanAdjustIndependentlyAsync()
        {
            bool canAdjustIndependentlyPerCondition;
            try
            {
                // Queries every side of the provider concurrently. The result is true only when
                // every side answers true; with no sides All yields true.
                var tasks = HearingSystemProvider.Sides.Select(side =>
                    _volumeService.CanAdjustIndependentlyAsync(side));
                // Either caught exception type turns the whole result into false. Other exception
                // types propagate to SetAdjustIndependentAsync and Setup.
                canAdjustIndependentlyPerCondition = (await Task.WhenAll(tasks).ConfigureAwait(true)).All(x => x);
            }
            catch (HearingSystemNotAvailableException ex)
            {
                Logger.LogError(ex, "HearingSystemNotAvailableException at CanAdjustIndependentlyAsync() ");
                canAdjustIndependentlyPerCondition = false;
            }
            catch (AppBaseException ex)
            {
                Logger.LogError(ex, "AppBaseException  : SetAdjustIndependentAsync");
                canAdjustIndependentlyPerCondition = false;
            }

            return canAdjustIndependentlyPerCondition;
        }

        private async Task<bool> IsUserAllowedToAdjustIndependently()
        {
            // Only FeatureStatus.Available allows decoupling; any other status denies it.
            return await _applicationFeatureService.GetApplicationFeatureStatus("UserCanDecoupleVolumeSlider") ==
                FeatureStatus.Available;
        }

        /// <summary>
        /// Constructor-time values that keep the sliders usable before the first device read in
        /// Setup.
        /// </summary>
        private void SetDefaultMaxSliderValues()
        {
            LeftMaxValue = DefaultMaxValue;
            RightMaxValue = DefaultMaxValue;
            LeftSliderValue = _volumeService.DefaultValue;
            RightSliderValue = _volumeService.DefaultValue;
        }

        private async Task SetSliderMaxValue()
        {
            try
            {
                // Each present side reads its own maximum. If the left read throws, the right
                // maximum is not read and keeps its earlier value.
                var maxValue = 0;
                if (HearingSystemProvider.HasSide(Side.Left))
                {
                    maxValue = await _volumeService.GetMaximalPositionAsync(Side.Left).ConfigureAwait(true);
                    LeftMaxValue = maxValue;
                }

                if (HearingSystemProvider.HasSide(Side.Right))
                {
                    maxValue = await _volumeService.GetMaximalPositionAsync(Side.Right).ConfigureAwait(true);
                    RightMaxValue = maxValue;
                }
            }
            catch (HearingSystemNotAvailableException ex)
            {
                Logger.LogError(ex, "HearingSystemNotAvailableException at SetSliderMaxValue() ");
            }
            catch (AppBaseException ex)
            {
                Logger.LogError(ex, "AppBaseException  : SetSliderValue");
            }
        }

        /// <summary>
        /// Side values other than Left and Right change no slider.
        /// </summary>
        private void UpdateSliderUi(int sliderValue, Side side)
        {
            switch (side)
            {
                case Side.Left:
                    LeftSliderValue = sliderValue;

                    break;
                case Side.Right:
                    RightSliderValue = sliderValue;

                    break;
            }
        }

        private async Task SetSliderValuesAsync()
        {
            try
            {
                if (HearingSystemProvider.HasSide(Side.Left))
                {
                    var result = await _volumeService.GetAsync(Side.Left).ConfigureAwait(true);
                    // A missing slider value shows as 0.
                    UpdateSliderUi(result.SliderValue.GetValueOrDefault(), Side.Left);
                }

                if (HearingSystemProvider.HasSide(Side.Right))
                {
                    var result = await _volumeService.GetAsync(Side.Right).ConfigureAwait(true);
                    // A monaural system shows the right aid's volume on the left slider, the same
                    // mapping OnVolumeChanged uses.
                    var side = HearingSystemProvider.IsMonaural ? Side.Left : Side.Right;
                    UpdateSliderUi(result.SliderValue.GetValueOrDefault(), side);
                }
            }
            catch (HearingSystemNotAvailableException ex)
            {
                Logger.LogError(ex, "HearingSystemNotAvailableException at SetSliderValuesAsync() ");
            }
            catch (AppBaseException ex)
            {
                Logger.LogError(ex, "AppBaseException  : SetSliderValuesAsync");
            }
        }

        private async Task WriteVolumeAsync(int volumeValue, Side side)
        {
            // Coupled sliders write to both aids whichever slider moved. Example: coupled, the
            // left slider set to 9, so WriteAsync(9, Both) runs and is tracked as
            // VolumeChangeValue.
            var receiverSide = AdjustIndependentlyEnabled
                ? side.ToReceiverSide()
                : ReceiverSide.Both;
            bool isVolumeUpdateSucessful = false;
            try
            {
                isVolumeUpdateSucessful = await _volumeService.WriteAsync(volumeValue, CancellationToken.None, receiverSide).ConfigureAwait(true);
            }
            catch (ToneStatusException ex)
            {
                // Tone status errors are shown to the user, while the other two exception types
                // are only logged. In all three cases the write counts as failed and nothing is
                // tracked.
                await _remoteControlClientHelper.DisplayToneStatusErrorAsync(ex).ConfigureAwait(true);
            }
            catch (HearingSystemNotAvailableException ex)
            {
                Logger.LogError(ex, "HearingSystemNotAvailableException at WriteVolumeAsync() ");
            }
            catch (AppBaseException ex)
            {
                Logger.LogError(ex, "AppBaseException  : WriteVolumeAsync");
            }

            if (isVolumeUpdateSucessful)
            {
                TrackEventDataTrigger(receiverSide, volumeValue);
            }
        }

        /// <summary>
        /// Sends one tracking event named for the receiver side: Both, Left or Right. Any other
        /// ReceiverSide sends none.
        /// </summary>
        private void TrackEventDataTrigger(ReceiverSide receiverSide, int? volume = 0)
        {
            if (ReceiverSide.Both == receiverSide)
            {
                _volumeViewModelHelper.TrackingEventData(
                    "RCChange",
                        "VolumeChangeValue",
                        volume.ToString());
            }

            if (receiverSide == ReceiverSide.Left)
            {
                _volumeViewModelHelper.TrackingEventData(
                    "RCChange",
                        "VolumeChangeValueLeft",
                        volume.ToString());
            }

            if (ReceiverSide.Right == receiverSide)
            {
                _volumeViewModelHelper.TrackingEventData(
                    "RCChange",
                        "VolumeChangeValueRight",
                        volume.ToString());
            }
        }

        private async Task OpenDebugCommandExecute(object sender)
        {
            // The sender argument is ignored. On the sixth invocation the debug page opens, and
            // the counter resets only after OpenDebugPage completes.
            _debugTaps++;
            if(_debugTaps == NumberOfTaps)
            {
                await _remoteControlClientHelper.OpenDebugPage();
                _debugTaps = 0;
            }
        }
    }
}
