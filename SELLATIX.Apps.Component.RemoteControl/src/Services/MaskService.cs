/*
 * Tracks and switches the tinnitus mask mode of the master hearing aid. StartAsync hooks the
 * provider's hearing-system swap event, subscribes to the current system's mask and connection
 * events when Bluetooth is available, then reads the enable status and the mode; StopAsync removes
 * those hooks again. Connection changes and system swaps re-run the same read, mask changes
 * reported by the master side overwrite CurrentMaskMode, and a toggle writes over Bluetooth before
 * updating the mode locally. Each mode update raises MaskModeStateChanged, while
 * MaskEnableStateChanged fires only on a real change.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Contracts.Models;
using Component.HearingAidConnection.Abstractions;
using Microsoft.Extensions.Logging;
using RENBEVIA.Foundation.Bluetooth.Abstractions;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
using RENBEVIA.Foundation.General;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using SELLATIX.Apps.Component.RemoteControl.Constants;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;
using SELLATIX.Apps.Component.RemoteControl.Enums;
using SELLATIX.Apps.Component.RemoteControl.Exceptions;
using SELLATIX.Apps.Component.RemoteControl.Helpers.EventArgs;

namespace SELLATIX.Apps.Component.RemoteControl.Services
{
    /// <summary>
    /// The tinnitus mask mode (Normal or Movement) of the hearing aids. Once started it follows
    /// the mode the master side reports; the toggle is enabled while the master side is connected
    /// over Bluetooth.
    /// </summary>
    internal class MaskService : BaseService, IMaskService
    {
        private readonly IConfigurationService _configurationService;
        private readonly IDataTrackingService _dataTrackingService;

        public MaskService(IHearingSystemProvider hearingSystemProvider,
            IConfigurationService configurationService,
            IDataTrackingService dataTrackingService,
            ILogger<MaskService> logger)
            : base(hearingSystemProvider, logger)
        {
            _configurationService = configurationService;
            _dataTrackingService = dataTrackingService;
        }

        public event EventHandler<MaskModeChangedArgs> MaskModeStateChanged;

        public event EventHandler<MaskEnableStatusChangedEventArgs> MaskEnableStateChanged;

        public bool IsServiceStarted { get; private set; }

        public MaskMode CurrentMaskMode { get; private set; }

        public MaskEnableStatus CurrentMaskEnableStatus { get; private set; }

        public async Task StartAsync()
        {
            // A second start returns at once, so the handlers are never attached twice.
            if (IsServiceStarted)
            {
                return;
            }

            IsServiceStarted = true;
            // The swap handler is hooked whether or not Bluetooth is available, so a hearing
            // system that appears later still gets subscribed by OnBleHearingSystemChanged.
            HearingSystemProvider.BleHearingSystemChanged += OnBleHearingSystemChanged;
            if (HearingSystemProvider.BluetoothAvailable)
            {
                Subscribe(BleHearingSystem);
            }

            // The state is read even without a connection; then only the enable status is set, to
            // Disable, and CurrentMaskMode keeps its previous value.
            await ReadStateAsync();
        }

        public Task StopAsync()
        {
            // Stopping a stopped service does nothing; the current mode and enable status are left
            // as they were, and no event is raised.
            if (IsServiceStarted)
            {
                IsServiceStarted = false;
                HearingSystemProvider.BleHearingSystemChanged -= OnBleHearingSystemChanged;
                if (HearingSystemProvider.BluetoothAvailable)
                {
                    Unsubscribe(BleHearingSystem);
                }
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// False while the app does not offer the mode or the master side is not connected.
        /// </summary>
        public async Task<bool> IsFeatureSupportedAsync(ProgramId programId)
        {
            var master = HearingSystemProvider.MasterSide;
            // The && chain short-circuits: the configuration flag is read first, the connection
            // check runs only if it is set, and the hearing aid is queried only when the master
            // side is connected.
            return await _configurationService.GetConfiguration(RcConfigurationKeys.IsMaskModeFeatureAvailable)
                   && HearingSystemProvider.BluetoothConnected(master)
                   && await BleHearingSystem.Mask().IsSupportedAsync(master, programId, CancellationToken.None);
        }

        public void NotifyMaskModeChanged(MaskMode maskMode)
        {
            // The master side is always reported as the side, whichever caller pushes the mode.
            MaskModeStateChanged?.Invoke(this, new MaskModeChangedArgs { Side = HearingSystemProvider.MasterSide, Mode = maskMode });
        }

        public async Task<bool> ToggleMaskModeAsync()
        {
            // Any mode other than Movement toggles to Movement; for example Normal writes
            // Movement, and Movement writes Normal.
            var maskMode = CurrentMaskMode == MaskMode.Movement ? MaskMode.Normal : MaskMode.Movement;
            bool isWritten;
            // Only RemoteControlException and AppBaseException are turned into a false result with
            // a log entry; other exceptions reach the caller.
            try
            {
                isWritten = await WriteOverBluetoothAsync(hearingSystem => hearingSystem.Mask(), maskMode, CancellationToken.None);
            }
            catch (RemoteControlException exception)
            {
                Logger.LogError(exception, "RemoteControlException at ToggleMaskModeAsync()");
                return false;
            }
            catch (AppBaseException exception)
            {
                Logger.LogError(exception, "AppBaseException at ToggleMaskModeAsync()");
                return false;
            }

            // The local mode and the tracking event follow only a confirmed write, so a failed
            // write leaves CurrentMaskMode unchanged; the tracked value is "True" when Movement
            // was written and "False" otherwise.
            if (isWritten)
            {
                SetMaskMode(maskMode);
                await _dataTrackingService.TrackEvent(new DataTrackingEvent(DataTrackingEvents.RCChange) { { DataTrackingFieldNames.MaskModeEnabled, (maskMode == MaskMode.Movement).ToString() } });
            }

            return isWritten;
        }

        public Task<ModeLimitations> CanBeEnabledAsync(CancellationToken cancellationToken) => GetModeLimitationsAsync();

        private async Task ReadStateAsync()
        {
            var master = HearingSystemProvider.MasterSide;
            var isConnected = HearingSystemProvider.BluetoothConnected(master);
            // The enable status follows the master side's Bluetooth connection alone: connected
            // gives Enable, anything else Disable.
            SetMaskEnableStatus(isConnected ? MaskEnableStatus.Enable : MaskEnableStatus.Disable);
            if (isConnected)
            {
                SetMaskMode(await BleHearingSystem.Mask().GetAsync(master, CancellationToken.None));
            }
        }

        /// <summary>
        /// Unlike SetMaskEnableStatus, this raises MaskModeStateChanged on every call, even when
        /// the mode is unchanged.
        /// </summary>
        private void SetMaskMode(MaskMode maskMode)
        {
            CurrentMaskMode = maskMode;
            NotifyMaskModeChanged(maskMode);
        }

        private void SetMaskEnableStatus(MaskEnableStatus maskEnableStatus)
        {
            // Only a real change is stored and raised, so repeated reads with the same connection
            // state stay silent.
            if (CurrentMaskEnableStatus != maskEnableStatus)
            {
                CurrentMaskEnableStatus = maskEnableStatus;
                MaskEnableStateChanged?.Invoke(this, new MaskEnableStatusChangedEventArgs(maskEnableStatus));
            }
        }

        private void Subscribe(IHearingSystem hearingSystem)
        {
            // Subscribe and Unsubscribe touch the same two events, so a swap leaves no handler on
            // the old hearing system.
            hearingSystem.Mask().Changed += OnMaskModeChanged;
            hearingSystem.DeviceState().ConnectionStatusChanged += OnConnectionStatusChanged;
        }

        private void Unsubscribe(IHearingSystem hearingSystem)
        {
            hearingSystem.Mask().Changed -= OnMaskModeChanged;
            hearingSystem.DeviceState().ConnectionStatusChanged -= OnConnectionStatusChanged;
        }

        private void OnBleHearingSystemChanged(object sender, BleHearingSystemChangedEventArgs args)
        {
            // Either side of the swap may be null, such as when a hearing system first appears or
            // goes away.
            if (args.OldHearingSystem != null)
            {
                Unsubscribe(args.OldHearingSystem);
            }

            if (args.NewHearingSystem != null)
            {
                Subscribe(args.NewHearingSystem);
            }

            // After a swap the state is re-read through the connection handler; the null arguments
            // are not used there.
            OnConnectionStatusChanged(this, null);
        }

        /// <summary>
        /// It is async void because it is an event handler: AppBaseException is logged, and any
        /// other exception is not caught here.
        /// </summary>
        private async void OnConnectionStatusChanged(object sender, ConnectionStatusChangedArgs args)
        {
            try
            {
                await ReadStateAsync();
            }
            catch (AppBaseException exception)
            {
                Logger.LogError(exception, "AppBaseException at OnConnectionStatusChanged()");
            }
        }

        private void OnMaskModeChanged(object sender, MaskModeChangedArgs args)
        {
            // Reports from the other side are ignored, so CurrentMaskMode mirrors the master only.
            if (args.Side == HearingSystemProvider.MasterSide)
            {
                SetMaskMode(args.Mode);
            }
        }
    }
}
