/*
 * Tracks the currently selected hearing system and wraps its hearing-as-a-service commands for the
 * rest of the component. The constructor subscribes to the adapter's selection event. On each
 * change the handler detaches from the old system's connection events, stores the new system, and
 * resets the stored leasing flag, support flag and serial numbers. It then attaches to the new
 * system and raises one connection event per side, so listeners see the current state at once. The
 * enable, disable and usage-time writes run only when both sides are present and connected, and
 * any exception becomes a false result; reads fall back to a zero time span or the last stored
 * support flag.
 */
namespace Component.HearingAsAService.Services
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Component.Contracts;

    using Component.HearingAsAService;
    using Component.HearingAsAService.Models;

    using Microsoft.Extensions.Logging;

    using RENBEVIA.Foundation.Bluetooth;
    using RENBEVIA.Foundation.Bluetooth.Abstractions;
    using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
    using RENBEVIA.Foundation.Bluetooth.HearingAsAService.Abstractions;
    using RENBEVIA.Foundation.Shared.Abstractions.Models;

    public class BleHearingSystemService : IBleHearingSystemService
    {
        private readonly IConfigurationService _configurationService;
        private readonly IErrorMessageService _errorMessageService;
        private readonly ILogger<BleHearingSystemService> _logger;

        public BleHearingSystemService(IConfigurationService configurationService, IHearingSystemAdapter hearingSystemAdapter, ILogger<BleHearingSystemService> logger, IErrorMessageService errorMessageService)
        {
            this._configurationService = configurationService;
            this._logger = logger;
            this._errorMessageService = errorMessageService;
            // With a null adapter the selection handler is never attached, so BleHearingSystem
            // stays null and every device method returns false or a zero time span.
            if (hearingSystemAdapter != null)
            {
                hearingSystemAdapter.SelectedHearingSystemChanged += this.OnSelectedHearingSystemChanged;
            }
        }

        public event EventHandler<ConnectionStatusChangedArgs> BleHearingSystemConnectionStatusChanged;

        /// <summary>
        /// Set only by the selection handler, so it stays null until the first selection event;
        /// every public method checks for null, directly or through AreBothHearingAidsConnected,
        /// before touching the device.
        /// </summary>
        public IHearingSystem BleHearingSystem { get; private set; }

        public async Task<bool> UpdateRemainingUsageTime(TimeSpan timeSpan)
        {
            try
            {
                // The && short-circuits, so no write is sent unless both sides are connected. A
                // false result means either not connected or the device answered false; only a
                // thrown exception adds the user-facing error entry.
                return this.AreBothHearingAidsConnected() && await this.BleHearingSystem.HearingAsAService().WriteProvidedUsageTimeAsync(timeSpan, CancellationToken.None, ReceiverSide.All);
            }
            catch (Exception ex)
            {
                this._errorMessageService.AddErrorMessage(ErrorDefinition.HearingAidCouldNotBeUpdated);
                this._logger.LogError(ex.Message);
                return false;
            }
        }

        public bool AreBothHearingAidsConnected()
        {
            if (this.BleHearingSystem == null)
            {
                return false;
            }

            // Each side is checked for presence before its status is read, so a system that has
            // only one side always yields false rather than querying a missing side.
            if (this.BleHearingSystem.HasSide(Side.Left)
                        && this.BleHearingSystem.DeviceState().GetConnectionStatus(Side.Left) == ConnectionStatus.Connected
                        && this.BleHearingSystem.HasSide(Side.Right)
                        && this.BleHearingSystem.DeviceState().GetConnectionStatus(Side.Right) == ConnectionStatus.Connected)
            {
                return true;
            }

            return false;
        }

        public async Task<TimeSpan> GetCurrentUsageTime(Side side)
        {
            try
            {
                // Only the requested side must be connected. Otherwise, or on an exception,
                // execution falls through to a zero TimeSpan, which callers cannot tell apart from
                // a real zero reading.
                if (this.BleHearingSystem != null && this.BleHearingSystem.DeviceState().GetConnectionStatus(side) == ConnectionStatus.Connected)
                {
                    return await this.BleHearingSystem.HearingAsAService().GetRemainingUsageTimeAsync(side, CancellationToken.None);
                }
            }
            catch (Exception ex)
            {
                this._logger.LogError(ex.Message);
            }

            return await Task.FromResult(default(TimeSpan));
        }

        public async Task<bool> EnableLeasingOnHearingAid()
        {
            try
            {
                // The command goes to all receiver sides at once. Not being connected and a thrown
                // error both give false, and unlike the usage-time write no error entry is added;
                // the disable method below behaves the same way.
                return this.AreBothHearingAidsConnected() && await this.BleHearingSystem.HearingAsAService().EnableAsync(CancellationToken.None, ReceiverSide.All);
            }
            catch (Exception ex)
            {
                this._logger.LogError(ex.Message);
                return false;
            }
        }

        public async Task<bool> DisableLeasingOnHearingAid()
        {
            try
            {
                return this.AreBothHearingAidsConnected() && await this.BleHearingSystem.HearingAsAService().DisableAsync(CancellationToken.None, ReceiverSide.All);
            }
            catch (Exception ex)
            {
                this._logger.LogError(ex.Message);
                return false;
            }
        }

        public async Task<bool> IsHaaSSupported()
        {
            try
            {
                if (this.BleHearingSystem == null)
                {
                    return false;
                }

                // When the aids are not both connected, the value cached by the last successful
                // check is returned. Right after a device change this reads false, because
                // ResetConfigurationOfNewDevice clears it.
                if (!this.AreBothHearingAidsConnected())
                {
                    return await this._configurationService.GetConfiguration<bool>(ConfigurationKeys.IsHaaSSupported);
                }

                var masterSide = this.BleHearingSystem.MasterSide;
                var slaveSide = masterSide == Side.Left ? Side.Right : Side.Left;
                // The master is asked first and the other side only if the master says no, so one
                // supporting side is enough: master false and slave true gives true.
                var isSupported = await this.BleHearingSystem.HearingAsAService().IsSupportedAsync(masterSide, CancellationToken.None);

                if (!isSupported)
                {
                    isSupported = await this.BleHearingSystem.HearingAsAService().IsSupportedAsync(slaveSide, CancellationToken.None);
                }

                var isHaasSupported = isSupported;
                // Caching the answer lets the disconnected branch above report it later without
                // talking to the device.
                await this._configurationService.SetConfiguration<bool>(ConfigurationKeys.IsHaaSSupported, isHaasSupported);

                return isHaasSupported;
            }
            catch (Exception ex)
            {
                this._logger.LogError(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// This is async void because it is an event handler, so exceptions cannot reach the raiser
        /// and must be caught here. The old system is detached first so its late events are not
        /// forwarded. The reset runs before attaching, so listeners reacting to the initial
        /// connection events already read the new serial numbers.
        /// </summary>
        private async void OnSelectedHearingSystemChanged(object sender, SelectedHearingSystemChangedEventArgs e)
        {
            try
            {
                this.UnregisterConnectionChangedEventAndInvoke(e.OldHearingSystem);
                this.BleHearingSystem = e.NewHearingSystem;

                await this.ResetConfigurationOfNewDevice();
                this.RegisterConnectionChangedEventAndInvoke(e.NewHearingSystem);
            }
            catch (Exception ex)
            {
                this._logger.LogError(ex.Message);
            }
        }

        private async Task ResetConfigurationOfNewDevice()
        {
            // Flags from the previous device must not carry over, so leasing counts as not yet
            // enabled and support reads false until IsHaaSSupported checks again with both aids
            // connected.
            await this._configurationService.SetConfiguration<bool>(ConfigurationKeys.IsLeasingModeAlreadyEnabled, false);
            await this._configurationService.SetConfiguration<bool>(ConfigurationKeys.IsHaaSSupported, false);

            // The contract is looked up by the serial numbers of the new device's master and slave
            // sides; without a device or a side they are empty.
            var masterSide = this.BleHearingSystem?.MasterSide ?? Side.Left;
            var slaveSide = masterSide == Side.Left ? Side.Right : Side.Left;
            await this._configurationService.SetConfiguration<string>(ConfigurationKeys.MasterSerialNumber, this.GetSerialNumber(masterSide));
            await this._configurationService.SetConfiguration<string>(ConfigurationKeys.SlaveSerialNumber, this.GetSerialNumber(slaveSide));
        }

        private string GetSerialNumber(Side side)
        {
            // The null check and HasSide both guard the discovery lookup, so it is never queried
            // for an absent system or side.
            return this.BleHearingSystem != null && this.BleHearingSystem.HasSide(side) ? this.BleHearingSystem.DiscoveryInformation().GetSerialNumber(side) : string.Empty;
        }

        private void RegisterConnectionChangedEventAndInvoke(IHearingSystem bleHearingSystem)
        {
            if (bleHearingSystem != null)
            {
                // Forwards device events to this event's subscribers at the time of each event.
                bleHearingSystem.DeviceState().ConnectionStatusChanged += this.OnConnectionStatusChanged;
                // The current status of each side is read right after subscribing and raised as
                // events from this service. Subscribers that attached before the switch thus learn
                // the new system's state without waiting for a real change.
                var leftSideConnection = new ConnectionStatusChangedArgs(Side.Left, bleHearingSystem.DeviceState().GetConnectionStatus(Side.Left));
                var rightSideConnection = new ConnectionStatusChangedArgs(Side.Right, bleHearingSystem.DeviceState().GetConnectionStatus(Side.Right));

                this.BleHearingSystemConnectionStatusChanged?.Invoke(this, leftSideConnection);
                this.BleHearingSystemConnectionStatusChanged?.Invoke(this, rightSideConnection);
            }
        }

        private void UnregisterConnectionChangedEventAndInvoke(IHearingSystem bleHearingSystem)
        {
            if (bleHearingSystem != null)
            {
                // Removing the same method group detaches this instance's handler, so a replaced
                // system can no longer raise events through this service.
                bleHearingSystem.DeviceState().ConnectionStatusChanged -= this.OnConnectionStatusChanged;
            }
        }

        private void OnConnectionStatusChanged(object sender, ConnectionStatusChangedArgs e)
        {
            // The device's own sender is passed through unchanged, unlike the initial events
            // above, which use this service as sender.
            this.BleHearingSystemConnectionStatusChanged?.Invoke(sender, e);
        }
    }
}
