/*
 * Drives a tab that shows and changes two linked directional-hearing settings, Slnf and
 * IntelliZoom, through an image, a circular slider, an auto button and several commands. The
 * cached fields _currentSlnf and _currentIntellizoom are the shared state. They are refreshed from
 * the hearing system's master side when Bluetooth is connected there, and otherwise derived
 * locally from user-change, program, baby boomer and my mode events. UpdateDirectionalHearingAsync
 * is the central refresh path for navigation, refresh and many events, and it expects
 * _isSlnfSupported to be set by UpdateSlnfSupportedAsync first. Commands go through WriteSlnfAsync
 * or WriteIntelliZoomAsync, which raise a static counter so that user-change events arriving
 * during a write skip their own UI update.
 */
using System;
using System.Diagnostics.Contracts;
using System.Threading;
using System.Threading.Tasks;
using AsyncAwaitBestPractices.MVVM;
using Component.Branding;
using Component.HearingAidConnection.Abstractions;
using Microsoft.Extensions.Logging;
using SELLATIX.Apps.Component.RemoteControl.Contracts;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;
using SELLATIX.Apps.Component.RemoteControl.Exceptions;
using SELLATIX.Apps.Component.RemoteControl.Helpers.Tab;
using RENBEVIA.Foundation.Audio.Abstractions.Exception;
using RENBEVIA.Foundation.Bluetooth.Abstractions;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
using RENBEVIA.Foundation.General;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using Slnf = RENBEVIA.Foundation.Shared.Abstractions.Models.Slnf;
using SELLATIX.Apps.Component.RemoteControl.Enums;

namespace SELLATIX.Apps.Component.RemoteControl.ViewModels
{
    /// <summary>
    /// Tab view model whose base supplies the HearingSystemProvider, ProgramService, Logger and
    /// BleHearingSystem members used throughout this class.
    /// </summary>
    internal class DirectionalHearingViewModel : TabViewModel
    {
        /// <summary>
        /// Slider step applied whenever the front lock is drawn; SetIZoomSliderValue turns it into
        /// slider position 10 - 5 = 5.
        /// </summary>
        private const int DefaultSliderStepValue = 5;
        /// <summary>
        /// Upper end of the slider range and the pivot of the mapping between slider position and
        /// zoom: zoom = 10 - round(position), and position = 10 - zoom.
        /// </summary>
        private const int MaxStepCount = 10;
        /// <summary>
        /// Cap for the rounded slider position when the user moves the slider, so the zoom written
        /// from the slider is never below 10 - 9 = 1.
        /// </summary>
        private const int MaxZoomValue = 9;
        private const Slnf DefaultSlnf = Slnf.Off;
        private const IntelliZoom DefaultIntelliZoom = IntelliZoom.IZoom5;
        private bool _isAutoButtonActive;
        private string _directionalHearingImageSource;
        private double _intelliZoomValue;
        private bool _isIZoomSliderVisible;
        /// <summary>
        /// Cached state that reads, writes and event handlers all update; without a Bluetooth link
        /// to the master side it is the only record of the current settings.
        /// </summary>
        private Slnf _currentSlnf = DefaultSlnf;
        private IntelliZoom _currentIntellizoom = DefaultIntelliZoom;
        private readonly ISideLookNarrowFocusService _sideLookNarrowFocusService;
        private readonly IIntelliZoomService _intelliZoomService;
        private readonly IBabyBoomerService _babyBoomerService;
        private readonly IAmbientModeService _ambientModeService;
        private readonly IDirectionalHearingViewModelHelper _directionalHearingViewModelHelper;
        private readonly IMyModeService _myModeService;
        /// <summary>
        /// Static, so one counter is shared by every instance of this view model. It counts writes
        /// in progress, and while it is non-zero the ChangedByUser handlers skip their UI update
        /// because the write path updates the UI itself.
        /// </summary>
        private static int _writingInProgressCount;

        /// <summary>
        /// Set by UpdateSlnfSupportedAsync. It decides whether the Slnf is read and written
        /// directly, or derived from the zoom and written as the Status360 zoom.
        /// </summary>
        private bool _isSlnfSupported;

        public IAsyncCommand FrontSlnfCommand { get; private set; }
        public IAsyncCommand LeftSlnfCommand { get; private set; }
        public IAsyncCommand BackSlnfCommand { get; private set; }
        public IAsyncCommand RightSlnfCommand { get; private set; }
        public IAsyncCommand AutoSlnfCommand { get; private set; }
        public IAsyncCommand Status360Command { get; private set; }
        public IAsyncCommand CircularSliderValueChangedCommand { get; private set; }

        public int MaxCircularSliderStepCount => 20;

        public string DirectionalHearingImageSource
        {
            get => _directionalHearingImageSource;
            set => Set(ref _directionalHearingImageSource, value);
        }

        public bool IsIZoomSliderVisible
        {
            get => _isIZoomSliderVisible;
            set => Set(ref _isIZoomSliderVisible, value);
        }

        public bool IsAutoButtonActive
        {
            get => _isAutoButtonActive;
            set => Set(ref _isAutoButtonActive, value);
        }

        public double IntelliZoomValue
        {
            get => _intelliZoomValue;

            set
            {
                // Set reports whether the value changed; an unchanged value stops here, so no
                // image refresh follows.
                if (!Set(ref _intelliZoomValue, value))
                {
                    return;
                }

                // The image follows the slider only inside 0..10 and only while the slider is
                // shown. Example: 6.6 rounds to 7, giving (IntelliZoom)(10 - 7) = 3 and the image
                // for that position.
                if (_intelliZoomValue >= 0 && _intelliZoomValue <= MaxStepCount && IsIZoomSliderVisible)
                {
                    var intelliZoomValue =
                        (IntelliZoom) (MaxStepCount - Math.Round(_intelliZoomValue));
                    DirectionalHearingImageSource =
                        _directionalHearingViewModelHelper.GetImage(intelliZoomValue);
                }
            }
        }

        public DirectionalHearingViewModel(ISideLookNarrowFocusService sideLookNarrowFocusService,
            IIntelliZoomService intelliZoomService,
            IHearingSystemProvider hearingSystemProvider,
            IProgramService programService,
            IBabyBoomerService babyBoomerService,
            IDirectionalHearingViewModelHelper directionalHearingViewModelHelper,
            ILogger<DirectionalHearingViewModel> logger,
            IMyModeService myModeService,
            IAmbientModeService ambientModeService) : base(hearingSystemProvider, programService, logger)
        {
            _sideLookNarrowFocusService = sideLookNarrowFocusService;
            _intelliZoomService = intelliZoomService;
            _babyBoomerService = babyBoomerService;
            _directionalHearingViewModelHelper = directionalHearingViewModelHelper;
            _myModeService = myModeService;

            _ambientModeService = ambientModeService;

            // Commands are created before any event can fire. Bluetooth events are hooked here
            // only if Bluetooth is already available; otherwise OnBleHearingSystemChanged hooks
            // them later.
            InitializeCommands();
            RegisterToEvents();
        }

        public override async Task OnNavigatedTo()
        {
            // Support must be known first, because UpdateDirectionalHearingAsync branches on
            // _isSlnfSupported.
            await UpdateSlnfSupportedAsync();
            // Without a Bluetooth link to the master side the device cannot be read. An active
            // ambient mode is therefore reflected by seeding the cache with IZoom1 and LockFront
            // before the refresh draws it.
            if (!HearingSystemProvider.BluetoothConnected(HearingSystemProvider.MasterSide))
            {
                var ambientMode = await _ambientModeService.GetAsync(HearingSystemProvider.MasterSide);
                if (ambientMode == AmbientMode.On)
                {
                    _currentIntellizoom = IntelliZoom.IZoom1;
                    _currentSlnf = Slnf.LockFront;
                }
            }
            await UpdateDirectionalHearingAsync();
        }

        public override Task OnNavigatedFrom()
        {
            // Nothing is undone here; the event subscriptions made in the constructor stay in
            // place.
            return Task.CompletedTask;
        }

        public override async Task Refresh()
        {
            await UpdateDirectionalHearingAsync();
        }

        private void InitializeCommands()
        {
            FrontSlnfCommand = new AsyncCommand(OnSlnfFrontExecute);
            // Left, back, right and auto all go through OnSlnfExecute, with auto writing Off.
            // Front has its own handler because it also involves the zoom.
            LeftSlnfCommand = new AsyncCommand(async () => await OnSlnfExecute(Slnf.LockLeft).ConfigureAwait(false));
            BackSlnfCommand = new AsyncCommand(async () => await OnSlnfExecute(Slnf.LockBack).ConfigureAwait(false));
            RightSlnfCommand = new AsyncCommand(async () => await OnSlnfExecute(Slnf.LockRight).ConfigureAwait(false));
            AutoSlnfCommand = new AsyncCommand(async () => await OnSlnfExecute(Slnf.Off).ConfigureAwait(false));
            Status360Command = new AsyncCommand(OnStatus360Execute);
            CircularSliderValueChangedCommand = new AsyncCommand(OnCircularSliderValueChanged);
        }

        /// <summary>
        /// Reads the zoom, settles the Slnf either from the device or by local rules, stores both
        /// values and redraws. When directional hearing is unsupported, state and UI are left
        /// untouched.
        /// </summary>
        private async Task UpdateDirectionalHearingAsync()
        {
            if (!await IsDirectionalHearingSupported())
            {
                return;
            }

            var intelliZoom = await GetIntelliZoomAsync();

            // Without Slnf support the Slnf is inferred. Off together with IZoom5 becomes
            // LockFront when Bluetooth is available. Otherwise, any change of the zoom since the
            // last refresh means the front lock is in use. If neither holds, the cached value
            // stays.
            if (!_isSlnfSupported)
            {
                if ((_currentSlnf == Slnf.Off) & (intelliZoom == IntelliZoom.IZoom5))
                {
                    if (HearingSystemProvider.BluetoothAvailable)
                    {
                        _currentSlnf = Slnf.LockFront;
                    }
                }
                else
                {
                    if (_currentIntellizoom != intelliZoom)
                    {
                        _currentSlnf = Slnf.LockFront;
                    }
                }
            }
            else
            {
                _currentSlnf = await GetSlnfAsync();
            }

            // The zoom is stored only after the comparison above, which needs the previous value.
            _currentIntellizoom = intelliZoom;

            UpdateSlnfUi(_currentSlnf);

            // The zoom only matters under the front lock; for other Slnf values the Slnf image
            // from UpdateSlnfUi stays. For LockFront, the zoom UI then replaces the image and
            // moves the slider from the default step to the zoom position.
            if (_currentSlnf != Slnf.LockFront)
            {
                return;
            }

            UpdateIntelliZoomUi(_currentIntellizoom);
        }

        /// <summary>
        /// Reads the zoom from the master side when it is connected. Offline, on a response whose
        /// byte value is byte.MaxValue, or on an AppBaseException, the cached zoom is returned
        /// unchanged.
        /// </summary>
        private async Task<IntelliZoom> GetIntelliZoomAsync()
        {
            try
            {
                if (HearingSystemProvider.BluetoothConnected(HearingSystemProvider.MasterSide))
                {
                    var responsePosition = await _intelliZoomService.GetAsync(HearingSystemProvider.MasterSide);
                    return (byte)responsePosition == byte.MaxValue ? _currentIntellizoom : responsePosition;
                }

                Logger.LogInformation($": GetIntelliZoomAsync(): IntelliZoom : {_currentIntellizoom}");
                return _currentIntellizoom;
            }
            catch (AppBaseException ae)
            {
                Logger.LogError(ae, "AppBaseException while reading intellizoom value - GetIntelliZoomAsync()");
            }
            return _currentIntellizoom;
        }

        /// <summary>
        /// Follows the same pattern as GetIntelliZoomAsync for the Slnf, and returns the cache at
        /// once when the Slnf is unsupported.
        /// </summary>
        private async Task<Slnf> GetSlnfAsync()
        {
            if (!_isSlnfSupported)
            {
                return _currentSlnf;
            }
            try
            {
                if (HearingSystemProvider.BluetoothConnected(HearingSystemProvider.MasterSide))
                {
                    var responsePosition = await _sideLookNarrowFocusService.GetAsync(HearingSystemProvider.MasterSide);
                    return (byte)responsePosition == byte.MaxValue ? _currentSlnf : responsePosition;
                }

                Logger.LogInformation($": GetSlnfAsync(): SLNF : {_currentSlnf}");
                return _currentSlnf;
            }
            catch (AppBaseException ae)
            {
                Logger.LogError(ae, "AppBaseException while reading slnf value - GetSlnfAsync()");
            }
            return _currentSlnf;
        }

        /// <summary>
        /// Gates every refresh; any caught failure counts as unsupported.
        /// </summary>
        private async Task<bool> IsDirectionalHearingSupported()
        {
            try
            {
                var supported = await _intelliZoomService.IsSupportedAsync(HearingSystemProvider.MasterSide);
                Logger.LogInformation($": IsSupported(), Directional hearing is Supported {supported}");
                return supported;
            }
            catch (HearingSystemNotAvailableException hse)
            {
                Logger.LogError(hse, "HearingSystemNotAvailableException at: IsSupported()");
            }
            catch (AppBaseException ae)
            {
                Logger.LogError(ae, "AppBaseException - IsSupported()");
            }
            return false;
        }

        private async Task UpdateSlnfSupportedAsync()
        {
            // Starts at false, so a failed query turns off direct Slnf handling instead of keeping
            // the earlier result.
            bool isSlnfSupported = false;
            try
            {
                isSlnfSupported = await _sideLookNarrowFocusService.IsSupportedAsync(HearingSystemProvider.MasterSide);
                Logger.LogInformation($": SetSlnfSupported(), SLNF is Supported {isSlnfSupported}");
            }
            catch (HearingSystemNotAvailableException hse)
            {
                Logger.LogError(hse, "HearingSystemNotAvailableException at: IsSupported()");
            }
            catch (AppBaseException ae)
            {
                Logger.LogError(ae, "AppBaseException - IsSupported()");
            }
            _isSlnfSupported = isSlnfSupported;
        }

        private void RegisterBluetoothEvents()
        {
            // Handlers attach to the current BleHearingSystem; UnRegisterBluetoothEvents must
            // receive that same instance to detach them.
            BleHearingSystem.IntelliZoom().Changed += OnIntelliZoomValueChanged;
            BleHearingSystem.Slnf().Changed += OnSlnfValueChanged;
            BleHearingSystem.Program().Changed += OnProgramChanged;
        }

        private void RegisterToEvents()
        {
            if (HearingSystemProvider.BluetoothAvailable)
            {
                RegisterBluetoothEvents();
            }

            // The ChangedByUser subscriptions below are made once and do not depend on which
            // Bluetooth hearing system is active.
            HearingSystemProvider.BleHearingSystemChanged += OnBleHearingSystemChanged;

            _intelliZoomService.ChangedByUser += OnIntelliZoomChangedByUser;
            _sideLookNarrowFocusService.ChangedByUser += OnSlnfChangedByUser;
            ProgramService.ProgramChangedByUser += OnProgramChangedByUser;
            _babyBoomerService.ChangedByUser += OnBabyBoomerChangedByUser;
            _myModeService.ChangedByUser += OnMyModeChangedByUser;
        }

        private void UnRegisterBluetoothEvents(IHearingSystem bleHearingsystem)
        {
            bleHearingsystem.IntelliZoom().Changed -= OnIntelliZoomValueChanged;
            bleHearingsystem.Slnf().Changed -= OnSlnfValueChanged;
            bleHearingsystem.Program().Changed -= OnProgramChanged;
        }

        /// <summary>
        /// As an async void handler, it returns to the raiser at the first await and finishes the
        /// remaining steps afterwards.
        /// </summary>
        private async void OnBleHearingSystemChanged(object sender, BleHearingSystemChangedEventArgs args)
        {
            Logger.LogInformation("OnBleHearingSystemChanged() : Hearing system changed to " + args.NewHearingSystem?.ToString());
            // Losing the hearing system only detaches the old handlers; the UI keeps its last
            // state.
            if (args.NewHearingSystem == null)
            {
                UnRegisterBluetoothEvents(args.OldHearingSystem);
                return;
            }
            if (args.OldHearingSystem != null)
            {
                UnRegisterBluetoothEvents(args.OldHearingSystem);
            }

            // Support is checked again before hooking the new system and refreshing, since the new
            // system may answer differently.
            await UpdateSlnfSupportedAsync();
            RegisterBluetoothEvents();
            await UpdateDirectionalHearingAsync();
        }

        private async void OnProgramChanged(object sender, ProgramInfoChangedArgs e)
        {
            Logger.LogInformation($"OnProgramChanged() : With Program : {e.ProgramId} " +
                $"and Side : {e.Side} ");
            // Only a program change on the master side drives this view.
            if (e.Side != HearingSystemProvider.MasterSide)
            {
                return;
            }
            // Without Slnf support the cache is reset to Off, so the refresh derives the Slnf
            // again from the new zoom reading rather than from the previous program's state.
            if (!_isSlnfSupported)
            {
                _currentSlnf = Slnf.Off;
            }

            await UpdateDirectionalHearingAsync();
        }

        private async void OnProgramChangedByUser(object sender, ProgramInfoChangedArgs e)
        {
            // Applies only without a Bluetooth link to the master side, where the cache is the
            // only state; a program change then resets both settings to Off and IZoom5.
            if (HearingSystemProvider.BluetoothConnected(HearingSystemProvider.MasterSide))
            {
                return;
            }
            Logger.LogInformation($"Program changed by user to Program Id: {e.ProgramId} ");

            _currentSlnf = Slnf.Off;
            _currentIntellizoom = IntelliZoom.IZoom5;
            await UpdateDirectionalHearingAsync();
        }

        private void OnSlnfValueChanged(object sender, SlnfChangedArgs slnfArgs)
        {
            if (!_isSlnfSupported)
            {
                return;
            }
            Logger.LogInformation($"SLNF value from HI Side: {slnfArgs.Side} | Position: {slnfArgs.Value}");
            if (slnfArgs.Side != HearingSystemProvider.MasterSide)
            {
                return;
            }
            // LockFront is only cached here and the UI is not redrawn, so the current zoom image
            // and slider stay on screen; any other value goes through UpdateSlnf, which redraws
            // only on a real change.
            if (slnfArgs.Value == Slnf.LockFront)
            {
                _currentSlnf = slnfArgs.Value;
                return;
            }
            UpdateSlnf(slnfArgs.Value);
        }

        private void OnIntelliZoomValueChanged(object sender, IntelliZoomChangedArgs intelliZoomArgs)
        {
            // Gated on Slnf support, not on zoom support, and then on the master side.
            if (!_isSlnfSupported)
            {
                return;
            }
            Logger.LogInformation($"OnIntelliZoomValueChanged, Side: {intelliZoomArgs.Side} | Position: {intelliZoomArgs.Position}");
            if (intelliZoomArgs.Side != HearingSystemProvider.MasterSide)
            {
                return;
            }
            // IZoom5 is cached without redrawing; other positions go through UpdateIntelliZoom,
            // which redraws only on a real change.
            if (intelliZoomArgs.Position == IntelliZoom.IZoom5)
            {
                _currentIntellizoom = intelliZoomArgs.Position;
                return;
            }
            UpdateIntelliZoom(intelliZoomArgs.Position);
        }

        private void OnSlnfChangedByUser(object sender, SlnfChangedArgs args)
        {
            if (!_isSlnfSupported)
            {
                return;
            }
            // Offline only. Picking a Slnf resets the cached zoom to IZoom5. The UI is redrawn
            // here only when no write from this class is running, because WriteSlnfAsync already
            // redraws.
            if (HearingSystemProvider.BluetoothConnected(HearingSystemProvider.MasterSide))
            {
                return;
            }
            Logger.LogInformation($"SLNF value changed by user to : {args.Value}");
            _currentIntellizoom = IntelliZoom.IZoom5;
            if (Volatile.Read(ref _writingInProgressCount) == 0)
            {
                UpdateSlnf(args.Value);
            }
        }

        private void OnIntelliZoomChangedByUser(object sender, IntelliZoomChangedArgs args)
        {
            if (!_isSlnfSupported)
            {
                return;
            }
            if (HearingSystemProvider.BluetoothConnected(HearingSystemProvider.MasterSide))
            {
                return;
            }
            Logger.LogInformation($"IntelliZoom value changed by user to : {args.Position}");
            // Choosing a zoom implies the front lock, so the cached Slnf becomes LockFront even
            // when a running write suppresses the redraw below.
            _currentSlnf = Slnf.LockFront;
            if (Volatile.Read(ref _writingInProgressCount) == 0)
            {
                UpdateIntelliZoom(args.Position);
            }
        }

        private async void OnBabyBoomerChangedByUser(object sender, BabyBoomerStateChangedArgs args)
        {
            if (HearingSystemProvider.BluetoothConnected(HearingSystemProvider.MasterSide))
            {
                return;
            }
            Logger.LogInformation($": OnBabyBoomerChangedByUser(), Baby boomer changed to {args.Value}");
            // When baby boomer turns On or Blocked, both settings fall back to Off and IZoom5
            // before the refresh; other values refresh from the current cache.
            if ((args.Value == BabyBoomer.On) || (args.Value == BabyBoomer.Blocked))
            {
                _currentIntellizoom = IntelliZoom.IZoom5;
                _currentSlnf = Slnf.Off;
            }
            await UpdateDirectionalHearingAsync();
        }
        
        private async void OnMyModeChangedByUser(object sender, TemporaryHearingInstrumentSettingsChangedArgs args)
        {
            if (HearingSystemProvider.BluetoothConnected(HearingSystemProvider.MasterSide))
            {
                return;
            }
            Logger.LogInformation($": OnMyModeChangedByUser(), mymode changed to {args.Value}");
            // Any my mode value other than Unblocked resets both settings, as in the baby boomer
            // case.
            if (args.Value != TemporaryHearingInstrumentSetting.Unblocked)
            {
                _currentIntellizoom = IntelliZoom.IZoom5;
                _currentSlnf = Slnf.Off;
            }

            await UpdateDirectionalHearingAsync();
        }

        private void UpdateSlnf(Slnf slnf)
        {
            // Skipping an unchanged value avoids resetting the slider to the default step in
            // UpdateSlnfUi.
            if (_currentSlnf == slnf)
            {
                return;
            }

            _currentSlnf = slnf;
            UpdateSlnfUi(slnf);
        }

        private void UpdateSlnfUi(Slnf slnf)
        {
            DirectionalHearingImageSource =
                _directionalHearingViewModelHelper.GetImage(slnf);
            // The slider is shown only for the front lock, where it starts at step 5, that is,
            // position 5. Auto is active only for Off.
            IsIZoomSliderVisible = slnf == Slnf.LockFront;
            if (IsIZoomSliderVisible)
            {
                SetIZoomSliderValue(DefaultSliderStepValue);
            }
            IsAutoButtonActive = slnf == Slnf.Off;
        }

        private void UpdateIntelliZoom(IntelliZoom intelliZoom)
        {
            if (_currentIntellizoom == intelliZoom)
            {
                return;
            }
            _currentIntellizoom = intelliZoom;
            UpdateIntelliZoomUi(intelliZoom);
        }

        private void UpdateIntelliZoomUi(IntelliZoom intelliZoom)
        {
            DirectionalHearingImageSource =
                _directionalHearingViewModelHelper.GetImage(intelliZoom);
            // Status360 hides the slider. Example: zoom 3 moves the slider to position 10 - 3 = 7;
            // a slider already at 7.4 is left alone by the floor check in SetIZoomSliderValue.
            IsIZoomSliderVisible = intelliZoom != IntelliZoom.Status360;
            SetIZoomSliderValue((int)intelliZoom);
            IsAutoButtonActive = false;
        }

        private async Task OnCircularSliderValueChanged()
        {
            // Writing the rounded, capped value back fires the setter, which redraws the image.
            // Example: 9.7 rounds to 10, is capped to 9 and gives zoom 10 - 9 = 1; 2.3 gives 10 -
            // 2 = 8.
            IntelliZoomValue = Math.Min((int)Math.Round(IntelliZoomValue), MaxZoomValue);
            var iZoomValue = MaxStepCount - IntelliZoomValue;
            // Holds for any slider value that rounds to zero or more, so only a value rounding
            // below zero is skipped.
            if (iZoomValue <= MaxStepCount)
            {
                var zoomPosition = (IntelliZoom)iZoomValue;
                var writeResponse = await WriteIntelliZoomAsync(zoomPosition);

                // Tracking follows only a write that was actually sent and succeeded; a zoom equal
                // to the current one returns false.
                if (writeResponse)
                {
                    TrackIntelliZoom(zoomPosition);
                }
            }
        }

        private async Task OnStatus360Execute()
        {
            var isWriteSuccessful = await WriteIntelliZoomAsync(IntelliZoom.Status360);
            if (isWriteSuccessful)
            {
                TrackIntelliZoom(IntelliZoom.Status360);
            }
            // Without Slnf support, the Status360 zoom implies the front lock in the cache.
            if (!_isSlnfSupported)
            {
                _currentSlnf = Slnf.LockFront;
            }
        }

        private async Task OnSlnfFrontExecute()
        {
            var isWriteSuccessful = false;
            // Suppressed means the front lock is reached by writing the zoom rather than the Slnf.
            // This happens whenever the Slnf is unsupported, and when the front lock is already
            // set with a zoom other than IZoom5. Example: LockFront with IZoom3 draws the front
            // lock, moves the slider to step 5 and writes IZoom5.
            var isPreviousStateSuppressed =
                (!_isSlnfSupported) ||
                ((_currentSlnf == Slnf.LockFront) && !(_currentIntellizoom == IntelliZoom.IZoom5));
            
            if (isPreviousStateSuppressed)
            {
                _currentSlnf = Slnf.LockFront;
                UpdateSlnfUi(Slnf.LockFront);
                await WriteIntelliZoomAsync(IntelliZoom.IZoom5);
            }
            else
            {
                isWriteSuccessful = await WriteSlnfAsync(Slnf.LockFront);
            }

            // isWriteSuccessful is set only in the Slnf branch, so tracking follows a successful
            // LockFront write.
            if (isWriteSuccessful)
            {
                TrackIntelliZoom(IntelliZoom.IZoom5);
            }
        }

        private void TrackIntelliZoom(IntelliZoom intelliZoom)
        {
            // Reports the zoom change, using the enum member name as the value.
            _directionalHearingViewModelHelper.TrackEventData("RCChange", "SpatialSpan",
                intelliZoom.ToString());
        }

        private async Task OnSlnfExecute(Slnf slnf)
        {
            // Tracks the Slnf only after a write that was sent and succeeded.
            var isWriteSuccessful = await WriteSlnfAsync(slnf);
            if (isWriteSuccessful)
            {
                TrackSlnf(slnf);
            }
        }

        private void TrackSlnf(Slnf slnf)
        {
            _directionalHearingViewModelHelper.TrackEventData("RCChange", "SpatialDirection", slnf.ToString());
        }

        private void SetIZoomSliderValue(int sliderValue)
        {
            // Converts a zoom step to a slider position, 10 - step. It assigns only when the whole
            // part differs, so a slider the user left at 5.3 is not snapped to 5, and no redundant
            // image refresh runs.
            double sliderPosition = MaxStepCount - sliderValue;
            if (Math.Floor(IntelliZoomValue) != Math.Floor(sliderPosition))
            {
                IntelliZoomValue = sliderPosition;
            }
        }

        private async Task<bool> WriteSlnfAsync(Slnf slnf)
        {
            var isUpdateSuccessful = false;
            try
            {
                // Incremented before any await, so the ChangedByUser handlers see the write for
                // the whole call; the finally block always undoes it.
                Interlocked.Increment(ref _writingInProgressCount);
                // Refreshes the cache from the device, so the equality check below compares
                // against the real state.
                if (HearingSystemProvider.BluetoothConnected(HearingSystemProvider.MasterSide))
                {
                    _currentSlnf = await GetSlnfAsync();
                }
                // An unchanged request only redraws and returns false, so callers do not track it.
                if (slnf == _currentSlnf)
                {
                    UpdateSlnfUi(slnf);
                    return false;
                }

                // The cache and UI change before the write is sent, and they stay changed whatever
                // the write returns.
                UpdateSlnf(slnf);
                if (_isSlnfSupported)
                {
                    if (!HearingSystemProvider.BluetoothConnected(HearingSystemProvider.MasterSide))
                    {
                        // Offline, a direct Slnf write brings the cached zoom back to IZoom5.
                        _currentIntellizoom = IntelliZoom.IZoom5;
                    }
                    isUpdateSuccessful = await _sideLookNarrowFocusService.WriteAsync(slnf);
                }
                else
                {
                    // Without Slnf support, the Slnf command is carried out by writing Status360
                    // as the zoom.
                    _currentIntellizoom = IntelliZoom.Status360;
                    isUpdateSuccessful = await _intelliZoomService.WriteAsync(IntelliZoom.Status360);
                }
                
            }
            catch (ToneStatusException tse)
            {
                // Tone status errors are shown to the user, while the other caught failures are
                // only logged; every caught failure returns false.
                await _directionalHearingViewModelHelper.
                    DisplayToneStatusErrorAsync(tse, tse.Message);
            }
            catch (HearingSystemNotAvailableException hse)
            {
                Logger.LogError(hse, ": HearingSystemNotAvailableException at: WriteSlnfAsync()");
            }
            catch (AppBaseException ae)
            {
                Logger.LogError(ae, "AppBaseException - WriteSlnfAsync()");
            }
            finally
            {
                Interlocked.Decrement(ref _writingInProgressCount);
            }
            return isUpdateSuccessful;
        }

        /// <summary>
        /// Mirrors WriteSlnfAsync for the zoom. It raises the counter, refreshes the cache from the
        /// device when connected, skips the write for an unchanged value, and updates the cache and
        /// UI before writing.
        /// </summary>
        private async Task<bool> WriteIntelliZoomAsync(IntelliZoom intelliZoom)
        {
            var isIntelliZoomUpdateSuccessful = false;
            try
            {
                Interlocked.Increment(ref _writingInProgressCount);
                if (HearingSystemProvider.BluetoothConnected(HearingSystemProvider.MasterSide))
                {
                    var responsePosition = await
                        _intelliZoomService.GetAsync(HearingSystemProvider.MasterSide);
                    _currentIntellizoom = responsePosition;
                }
                if (intelliZoom == _currentIntellizoom)
                {
                    UpdateIntelliZoomUi(intelliZoom);
                    return false;
                }
                UpdateIntelliZoom(intelliZoom);
                // Offline, any zoom write implies the front lock in the cache.
                if (!HearingSystemProvider.BluetoothConnected(HearingSystemProvider.MasterSide))
                {
                    _currentSlnf = Slnf.LockFront;
                }
                isIntelliZoomUpdateSuccessful = await _intelliZoomService.WriteAsync(intelliZoom);
            }
            catch (ToneStatusException tse)
            {
                await _directionalHearingViewModelHelper.
                    DisplayToneStatusErrorAsync(tse, tse.Message);
            }
            catch (HearingSystemNotAvailableException hse)
            {
                Logger.LogError(hse, "HearingSystemNotAvailableException at: WriteIntelliZoomAsync()");
            }
            catch (AppBaseException ae)
            {
                Logger.LogError(ae, "AppBaseException - WriteIntelliZoomAsync()");
            }
            finally
            {
                Interlocked.Decrement(ref _writingInProgressCount);
            }
            return isIntelliZoomUpdateSuccessful;
        }
    }
}
