/*
 * Backs a tab that shows one or two tinnitus volume sliders and keeps them in step with the
 * hearing system. Setup reads whether the sides are decoupled, then each side's maximum position,
 * then the current volumes. It runs again on navigation, refresh, reconnection and a change of
 * Bluetooth hearing system. Slider commands turn the slider position into a volume, write it to
 * one side or both, and send a tracking event only when the write succeeds. Device-side changes
 * arrive through events and are posted to the main thread before the bound slider properties
 * change; AdjustIndependentlyEnabled decides which slider and which side every read and write
 * uses.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using AsyncAwaitBestPractices.MVVM;
using Component.Contracts;
using Component.Contracts.Models;
using Component.HearingAidConnection.Abstractions;
using Xamarin.Essentials.Interfaces;
using Microsoft.Extensions.Logging;
using RENBEVIA.Foundation.Audio.Abstractions.Exception;
using RENBEVIA.Foundation.Bluetooth.Abstractions;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
using RENBEVIA.Foundation.General;
using RENBEVIA.Foundation.Shared.Abstractions.Contracts;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using SELLATIX.Apps.Component.RemoteControl.Contracts;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;
using SELLATIX.Apps.Component.RemoteControl.Exceptions;
using SELLATIX.Apps.Component.RemoteControl.Helpers.Tab;
using ReceiverSide = RENBEVIA.Foundation.Shared.Abstractions.Models.ReceiverSide;

namespace SELLATIX.Apps.Component.RemoteControl.ViewModels
{
    /// <summary>
    /// Service and library failures are caught and logged inside each step, so a failed read leaves
    /// the previous slider values, maxima and coupling flag in place rather than breaking
    /// navigation or refresh.
    /// </summary>
    internal class TinnitusVolumeViewModel : TabViewModel
    {
        private readonly IMainThread _mainThread;
        private readonly ITinnitusVolumeService _tinnitusVolumeService;
        private readonly IDataTrackingService _dataTrackingService;
        private readonly IRemoteControlClientHelper _remoteControlClientHelper;
        private readonly ITinnitusVolumeProvider _tinnitusVolumeProvider;

        /// <summary>
        /// True when the two sides are decoupled; false means the left slider alone stands for both
        /// sides, so reads, writes and device updates are routed to Side.Left or ReceiverSide.Both.
        /// </summary>
        private bool _adjustIndependentlyEnabled;

        public bool AdjustIndependentlyEnabled
        {
            get => _adjustIndependentlyEnabled;
            set => Set(ref _adjustIndependentlyEnabled, value);
        }

        /// <summary>
        /// Upper bound of the left slider; starts at 15 and is replaced by the device's maximal
        /// position only when the left side is present and the read succeeds.
        /// </summary>
        private int _leftMaxVolumeLeft;

        public int LeftMaxValue
        {
            get => _leftMaxVolumeLeft;
            set => Set(ref _leftMaxVolumeLeft, value);
        }

        private double _leftSliderValue;

        public double LeftSliderValue
        {
            get => _leftSliderValue;
            set => Set(ref _leftSliderValue, value);
        }

        /// <summary>
        /// Bound to the view; runs on each left slider change and writes the new position to the
        /// device.
        /// </summary>
        public IAsyncCommand LeftSliderValueChangedCommand { get; }

        private int _rightMaxVolumeRight;

        public int RightMaxValue
        {
            get => _rightMaxVolumeRight;
            set => Set(ref _rightMaxVolumeRight, value);
        }

        private double _rightSliderValue;

        public double RightSliderValue
        {
            get => _rightSliderValue;
            set => Set(ref _rightSliderValue, value);
        }

        public IAsyncCommand RightSliderValueChangedCommand { get; }

        public TinnitusVolumeViewModel(IHearingSystemProvider hearingSystemProvider,
            ILogger<TinnitusVolumeViewModel> logger,
            IMainThread mainThread,
            ITinnitusVolumeService tinnitusVolumeService,
            IDataTrackingService dataTrackingService,
            IRemoteControlClientHelper remoteControlClientHelper,
            ITinnitusVolumeProvider tinnitusVolumeProvider,
            IProgramService programService)
            : base(hearingSystemProvider, programService, logger)
        {
            _mainThread = mainThread;
            _tinnitusVolumeService = tinnitusVolumeService;
            _dataTrackingService = dataTrackingService;
            _remoteControlClientHelper = remoteControlClientHelper;
            _tinnitusVolumeProvider = tinnitusVolumeProvider;

            // Defaults are set before any device read so the sliders have a range and a value even
            // if Setup later fails.
            SetDefaultValues();

            LeftSliderValueChangedCommand =
                new AsyncCommand(LeftSliderValueChanged);
            RightSliderValueChangedCommand =
                new AsyncCommand(RightSliderValueChanged);

            // Handlers are attached once here; the Bluetooth ones only if Bluetooth is available
            // now, otherwise they are attached later by OnBleHearingSystemChanged.
            RegisterToEvents();
        }

        public override async Task OnNavigatedTo()
        {
            await Setup();
        }

        /// <summary>
        /// Nothing is detached on leaving, so device events keep updating the sliders while the tab
        /// is not shown.
        /// </summary>
        public override Task OnNavigatedFrom()
        {
            return Task.CompletedTask;
        }

        public override async Task Refresh()
        {
            await Setup();
        }

        #region Init

        private void SetDefaultValues()
        {
            LeftMaxValue = 15;
            RightMaxValue = 15;
            // Both sliders start at the service's default value, so before the first read the two
            // sides show the same position.
            LeftSliderValue = RightSliderValue = _tinnitusVolumeService.DefaultValue;
        }

        private void RegisterToEvents()
        {
            if (HearingSystemProvider.BluetoothAvailable)
            {
                RegisterBluetoothEvents();
            }

            HearingSystemProvider.BleHearingSystemChanged += OnBleHearingSystemChanged;
            ProgramService.ProgramChangedByUser += OnProgramChangedByUser;
        }

        private void RegisterBluetoothEvents()
        {
            BleHearingSystem.Tinnitus().Changed += OnTinnitusVolumeChanged;
            BleHearingSystem.DeviceState().ConnectionStatusChanged += OnConnectionStateChanged;
        }

        /// <summary>
        /// Detaches from the instance passed in rather than the current BleHearingSystem, so the
        /// handlers can be removed from the old system during a change.
        /// </summary>
        private void UnRegisterBluetoothEvents(IHearingSystem bleHearingsystem)
        {
            bleHearingsystem.Tinnitus().Changed -= OnTinnitusVolumeChanged;
            bleHearingsystem.DeviceState().ConnectionStatusChanged -= OnConnectionStateChanged;
        }

        #endregion

        #region Private Methods
        
        /// <summary>
        /// Order matters: the decoupled flag must be known before SetSliderValue, which branches on
        /// it, and the maxima are read before the values.
        /// </summary>
        private async Task Setup()
        {
            await UpdateSliderVisibility();
            await SetMaxSliderValue();
            await SetSliderValue();
        }
        
        private async Task LeftSliderValueChanged()
        {
            Logger.LogInformation($"LeftSliderValue -> {LeftSliderValue}");

            // The cast drops any fraction, e.g. a slider at 7.8 becomes position 7, before the
            // provider turns it into a volume.
            ITinnitusVolume tinnitusVolume = _tinnitusVolumeProvider.FromSlider((byte) LeftSliderValue);
            await SliderVolumeChanged(tinnitusVolume, Side.Left);
        }

        private async void OnConnectionStateChanged(object sender, ConnectionStatusChangedArgs e)
        {
            Logger.LogInformation($"Connection Changed to {e.ConnectionStatus}, side {e.Side}");

            if (!HearingSystemProvider.BluetoothAvailable)
            {
                return;
            }

            // A disconnect leaves the sliders as they are; any other status re-reads the whole
            // state.
            if (e.ConnectionStatus == ConnectionStatus.Disconnected)
            {
                return;
            }

            await Setup();
        }

        private void OnTinnitusVolumeChanged(object sender, TinnitusVolumeChangedArgs e)
        {
            Logger.LogInformation($"Tinnitus Changed to {e.TinnitusVolume}," +
                                  $" Side {e.Side}");

            // In coupled mode every report, whatever its side, lands on the left slider, the only
            // one that represents both sides.
            Side side = AdjustIndependentlyEnabled ? e.Side : Side.Left;

            UpdateVolume(e.TinnitusVolume, side);
        }

        private async Task RightSliderValueChanged()
        {
            Logger.LogInformation($"RightSliderValue -> {RightSliderValue}");

            ITinnitusVolume tinnitusVolume = _tinnitusVolumeProvider.FromSlider((byte) RightSliderValue);
            await SliderVolumeChanged(tinnitusVolume, Side.Right);
        }

        private async Task SetMaxSliderValue()
        {
            try
            {
                // Sides the hearing system lacks keep their current maximum, which is 15 on first
                // use.
                if (HearingSystemProvider.HasSide(Side.Left))
                {
                    LeftMaxValue = await _tinnitusVolumeService.GetMaximalPositionAsync(Side.Left);
                }

                if (HearingSystemProvider.HasSide(Side.Right))
                {
                    RightMaxValue = await _tinnitusVolumeService.GetMaximalPositionAsync(Side.Right);
                }
            }
            catch (HearingSystemNotAvailableException hearingEx)
            {
                Logger.LogError(hearingEx, "HearingSystemNotAvailableException at SetMaxSliderValue() ");
            }
            catch (AppBaseException e)
            {
                Logger.LogError(e,"AppBaseException at TinnitusVolumeViewModel : SetMaxSliderValue");
            }
            finally
            {
                // Runs on success and failure alike, so the log shows whatever maxima are in
                // effect, possibly the defaults.
                Logger.LogInformation($"Right & Left Max Value are {RightMaxValue} & "
                                      + $"{LeftMaxValue} respectively in Position.");
            }
        }

        private async Task SetSliderValue()
        {
            try
            {
                // Decoupled: both sides are read one after the other, each into its own slider.
                if (AdjustIndependentlyEnabled)
                {
                    ITinnitusVolume leftSideTinnitusVolume =
                        await _tinnitusVolumeService.GetAsync(Side.Left, CancellationToken.None);

                    UpdateVolume(leftSideTinnitusVolume, Side.Left);

                    ITinnitusVolume rightSideTinnitusVolume =
                        await _tinnitusVolumeService.GetAsync(Side.Right, CancellationToken.None);

                    UpdateVolume(rightSideTinnitusVolume, Side.Right);
                }
                else
                {
                    // Coupled: only the master side is read, and its value is shown on the left
                    // slider.
                    ITinnitusVolume tinnitusVolume =
                        await _tinnitusVolumeService.GetAsync(HearingSystemProvider.MasterSide, CancellationToken.None);

                    UpdateVolume(tinnitusVolume, Side.Left);
                }
            }
            catch (HearingSystemNotAvailableException hearingEx)
            {
                Logger.LogError(hearingEx, "HearingSystemNotAvailableException at SetSliderValue() ");
            }
            catch (AppBaseException e)
            {
                Logger.LogError(e,"AppBaseException  : SetSliderValue");
            }
        }

        private async Task SliderVolumeChanged(ITinnitusVolume tinnitusVolume, Side side)
        {
            // A missing slider value is tracked as 0.
            int sliderValue = tinnitusVolume.SliderValue.GetValueOrDefault();
            // Coupled writes go to both receivers, e.g. moving the left slider while coupled
            // writes ReceiverSide.Both.
            ReceiverSide receiverSide = AdjustIndependentlyEnabled ? side.ToReceiverSide() : ReceiverSide.Both;

            if (await WriteTinnitusVolumeAsync(tinnitusVolume, receiverSide))
            {
                const string eventNameLeft = "TinnitusVolumeChangeLeft";
                const string eventNameRight = "TinnitusVolumeChangeRight";
                // Both maps to the right-side name here, but this name is only used when the sides
                // are decoupled, where the receiver is Left or Right.
                string tinnitusVolumeChange = (receiverSide == ReceiverSide.Left)
                                                ? eventNameLeft
                                                : eventNameRight;

                string eventName = AdjustIndependentlyEnabled ? tinnitusVolumeChange : "TinnitusVolumeChange";

                TrackingEventData(eventName, sliderValue);
            }
        }

        private async Task<bool> WriteTinnitusVolumeAsync(ITinnitusVolume tinnitusVolume, ReceiverSide receiverSide)
        {
            // Stays false when any of the caught exceptions is thrown, which suppresses the
            // tracking event in SliderVolumeChanged.
            bool isTinnitusVolumeUpdateSuccessful = false;

            try
            {
                ReceiverSide writeTinnitusVolumeReceiverSide =
                    AdjustIndependentlyEnabled ? receiverSide : ReceiverSide.Both;

                isTinnitusVolumeUpdateSuccessful
                    = await _tinnitusVolumeService.WriteAsync(tinnitusVolume,
                        CancellationToken.None,
                        writeTinnitusVolumeReceiverSide);
            }
            catch (ToneStatusException toneStatusException)
            {
                // A tone status failure is shown to the user instead of only being logged.
                await _remoteControlClientHelper.DisplayToneStatusErrorAsync(toneStatusException);
            }
            catch (HearingSystemNotAvailableException hearingEx)
            {
                Logger.LogError(hearingEx, "HearingSystemNotAvailableException at WriteTinnitusVolumeAsync() ");
            }
            catch (AppBaseException e)
            {
                Logger.LogError(e,"AppBaseException  : WriteTinnitusVolumeAsync");
            }

            return isTinnitusVolumeUpdateSuccessful;
        }

        private async Task UpdateSliderVisibility()
        {
            try
            {
                // Only the master side is asked; its answer decides the layout for both sliders.
                bool isDoubleSlider = await _tinnitusVolumeService.IsDecoupledAsync(HearingSystemProvider.MasterSide);
                AdjustIndependentlyEnabled = isDoubleSlider;

                Logger.LogInformation("UpdateSliderVisibility : AdjustIndependently Enabled is"
                                      + (AdjustIndependentlyEnabled ? " " : " not") + " toggled.");
            }
            catch (HearingSystemNotAvailableException hearingEx)
            {
                Logger.LogError(hearingEx, "HearingSystemNotAvailableException at UpdateSliderVisibility() ");
            }
            catch (AppBaseException e)
            {
                Logger.LogError(e,"AppBaseException at UpdateSliderVisibility");
            }
        }

        private void UpdateVolume(ITinnitusVolume tinnitusVolume, Side side)
        {
            // Posted to the main thread without waiting, so the bound properties may change after
            // the caller has returned.
            _mainThread.BeginInvokeOnMainThread(() =>
            {
                switch (side)
                {
                    case Side.Left:
                        // A missing slider value moves the slider to 0.
                        LeftSliderValue = tinnitusVolume.SliderValue.GetValueOrDefault();
                        Logger.LogInformation($"Updated Left Tinnitus Volume Slider to " +
                                              $"{tinnitusVolume} (SliderValue = {LeftSliderValue})");
                        break;
                    case Side.Right:
                        RightSliderValue = tinnitusVolume.SliderValue.GetValueOrDefault();
                        Logger.LogInformation($"Updated Right Tinnitus Volume Slider to " +
                                              $"{tinnitusVolume} (SliderValue = {RightSliderValue})");
                        break;
                    // Any side other than Left or Right leaves both sliders unchanged.
                    default:
                        return;
                }
            });
        }
        
        /// <summary>
        /// Each call sends one event under the screen name RCChange, carrying the event name and
        /// the slider value as text.
        /// </summary>
        private void TrackingEventData(string eventName, int value)
        {
            const string tinnitusVolumeScreenName = "RCChange";
            DataTrackingEvent dataTrackingEvent = new DataTrackingEvent(tinnitusVolumeScreenName);
            dataTrackingEvent.Add(eventName, value.ToString());
            _dataTrackingService.TrackEvent(dataTrackingEvent);
        }
        
        private async void OnBleHearingSystemChanged(object sender, BleHearingSystemChangedEventArgs args)
        {
            Logger.LogInformation($"OnBleHearingSystemChanged() : Hearing system changed to {args.NewHearingSystem}");

            // With no new system there is nothing to attach to or read from, so only the old
            // handlers are removed and Setup is skipped.
            if (args.NewHearingSystem == null)
            {
                UnRegisterBluetoothEvents(args.OldHearingSystem);
                return;
            }

            if (args.OldHearingSystem != null)
            {
                UnRegisterBluetoothEvents(args.OldHearingSystem);
            }

            // The new system's handlers are attached each time it changes, after the previous
            // system's are detached.
            RegisterBluetoothEvents();
            // The sliders are re-read so they reflect the newly set hearing system.
            await Setup();
        }

        private async void OnProgramChangedByUser(object sender, ProgramInfoChangedArgs e)
        {
            // The refresh is skipped while the master side is not connected over Bluetooth. Values
            // are only re-read here when it is connected.
            if (!HearingSystemProvider.BluetoothConnected(HearingSystemProvider.MasterSide))
            {
                return;
            }

            Logger.LogInformation($"ProgramChangedByUser() : Program changed to {e.ProgramId}");

            // Only the volumes are re-read; the coupling flag and maxima from the last Setup are
            // kept.
            await SetSliderValue();
        }

        #endregion
    }
}
