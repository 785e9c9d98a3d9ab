/*
 * Reads wellbeing data from the hearing system through the Bluetooth abstraction that the provider
 * exposes. Every public read goes through TryFoundationReadout, which logs any exception under the
 * calling member's name and returns the type's default instead of throwing, so callers see null,
 * zero or false on failure. Each device call first asks the wellbeing service which side to read
 * from. A FIT packet is read in two steps: set the device's current packet offset, then fetch the
 * packet at that offset.
 */
using System;
using Component.Wellbeing.Data.DeviceReadout.Interfaces.Services;
using Microsoft.Extensions.Logging;
using System.Threading;
using System.Threading.Tasks;
using Component.HearingAidConnection.Abstractions;
using RENBEVIA.Foundation.Bluetooth.Abstractions;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
using RENBEVIA.Foundation.Bluetooth.Wellbeing.Abstractions;
using RENBEVIA.Foundation.Bluetooth.Wellbeing.Abstractions.Models;
using RENBEVIA.Foundation.Shared.Abstractions.Models;

namespace Component.Wellbeing.Data.DeviceReadout.Services
{
    public class FitDataReadout : IFitDataReadout
    {
        /// <summary>
        /// The hearing system is read from the provider on every access, not stored, so each call
        /// uses whatever instance the provider holds at that moment.
        /// </summary>
        private IHearingSystem BleHearingSystem => _hearingSystemProvider.BleHearingSystem;

        private readonly IBleHearingSystemProvider _hearingSystemProvider;
        private readonly ILogger<FitDataReadout> _logger;

        public FitDataReadout(IBleHearingSystemProvider hearingSystemProvider, ILogger<FitDataReadout> logger)
        {
            _hearingSystemProvider = hearingSystemProvider;
            _logger = logger;
        }

        /// <summary>
        /// This returns null in two cases: when setting the offset fails (false or an exception,
        /// which TryFoundationReadout turns into false), and when the packet fetch itself fails.
        /// FitDataService retries on that null.
        /// </summary>
        public async Task<FitPacketDto> ReadFitPacket(uint offset, CancellationToken cancellationToken)
        {
            var packetOffsetSet = await SetCurrentFitPacketOffset(offset, cancellationToken);

            if (packetOffsetSet)
            {
                return await ReadFitPacketForCurrentOffset(cancellationToken);
            }

            return null;
        }

        public async Task<bool> AreHearingAidsConnected()
        {
            try
            {
                // If BleHearingSystem is null, the null-conditional chain short-circuits without
                // calling GetReadoutSide, and the resulting null status compares unequal to
                // Connected.
                var connectionStatus = BleHearingSystem?.DeviceState().GetConnectionStatus(await GetReadoutSide());
                return connectionStatus == ConnectionStatus.Connected;
            }
            catch(Exception e)
            {
                _logger.LogError(e, "Error in AreHearingAidsConnected");
                return false;
            }
        }

        /// <summary>
        /// On failure the exception is logged and 0 is returned, which FitDataService then uses as
        /// the current operation time.
        /// </summary>
        public Task<uint> ReadOperationTimer(CancellationToken cancellationToken)
        {
            return TryFoundationReadout(async () =>
                {
                    var operationTimer = BleHearingSystem.OperationTimer();
                    var side = await GetReadoutSide();
                    return await operationTimer.GetAsync(side, cancellationToken);
                }
            );
        }

        public Task<DataLoggingWellbeingDto> ReadLongTermActivity(CancellationToken cancellationToken)
        {
            return TryFoundationReadout(async () =>
                {
                    var wellbeing = BleHearingSystem.Wellbeing();
                    var side = await GetReadoutSide();
                    return await wellbeing.GetSnapshotMobilityClassesAsync(side, cancellationToken);
                }
            );
        }

        #region Private

        #region Foundation
       
        private Task<bool> SetCurrentFitPacketOffset(uint offset, CancellationToken cancellationToken)
        {
            return TryFoundationReadout(async () => 
                {
                    var wellbeing = BleHearingSystem.Wellbeing();
                    return await wellbeing.SetCurrentFitPacketOffsetAsync(offset, await GetReadoutSide(), cancellationToken);
                }
            );
        }

        private Task<FitPacketDto> ReadFitPacketForCurrentOffset(CancellationToken cancellationToken)
        {
            return TryFoundationReadout(async () =>
                {
                    var wellbeing = BleHearingSystem.Wellbeing();
                    return await wellbeing.GetFitPacketAsync(await GetReadoutSide(), cancellationToken);
                }
            );
        }

        /// <summary>
        /// CallerMemberName fills caller with the invoking method's name, for example
        /// "ReadOperationTimer", so the log line names the step that failed.
        /// </summary>
        private async Task<T> TryFoundationReadout<T>(Func<Task<T>> readout, [System.Runtime.CompilerServices.CallerMemberName] string caller = "")
        {
            try
            {
                return await readout();
            }
            catch(Exception e)
            {
                _logger.LogError(e, "Error in " + caller);
                return default;
            }
        }

        /// <summary>
        /// The side is asked from the device on every call and not kept, so one packet read queries
        /// it twice.
        /// </summary>
        private async Task<Side> GetReadoutSide()
        {
            return await BleHearingSystem.Wellbeing().GetReadoutSide();
        }

        #endregion
        #endregion
    }
}
