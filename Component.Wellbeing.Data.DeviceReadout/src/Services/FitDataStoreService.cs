/*
 * Persists the outcome of a readout. Long-term activity and readout metadata go to configuration,
 * packets go to IFitPacketPersistence, and a running total of hours that could not be read is
 * kept. Public methods check for null synchronously and throw ArgumentNullException before any
 * work starts, then hand off to private async versions. The metadata stored here is what
 * FitDataService reads back as the previous fetch time and operation time on its next run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Wellbeing.Contracts;
using Component.Wellbeing.Contracts.Models;
using Component.Wellbeing.Data.DeviceReadout.Interfaces.Utils;
using Component.Wellbeing.Data.DeviceReadout.Models;
using Component.Wellbeing.Data.DeviceReadout.Utils;
using RENBEVIA.Foundation.Bluetooth.Wellbeing.Abstractions.Models;

namespace Component.Wellbeing.Data.DeviceReadout.Services
{
    public class FitDataStoreService : IFitDataStoreService
    {
        private readonly IFitPacketPersistence _fitPacketPersistence;
        private readonly IConfigurationService _configurationService;
        
        /// <summary>
        /// This has the same value as the ring size in FitDataService, which caps how many packets
        /// one readout takes.
        /// </summary>
        private const int FitPacketRingBufferSize = 96;
        /// <summary>
        /// Four packets per hour turns a missing packet count into hours.
        /// </summary>
        private const double FitPacketsPerHour = 4d;

        public FitDataStoreService(IFitPacketPersistence fitPacketPersistence, IConfigurationService configurationService)
        {
            _fitPacketPersistence = fitPacketPersistence;
            _configurationService = configurationService;
        }

        public Task StoreReadoutMetaData(ReadoutMetaData readoutMetaData)
        {
            if (readoutMetaData == null) throw new ArgumentNullException(nameof(readoutMetaData));
            return StoreReadoutMetaDataInternal(readoutMetaData);
        }
        
        public Task StoreLongTermActivity(DataLoggingWellbeingDto longTermData)
        {
            if (longTermData == null) throw new ArgumentNullException(nameof(longTermData));
            return StoreLongTermActivityInternal(longTermData);
        }

        public Task StoreFitPackets(IList<FitPacketDto> fitPackets, ReadoutMetaData readoutMetaData)
        {
            if (fitPackets == null) throw new ArgumentNullException(nameof(fitPackets));
            if (readoutMetaData == null) throw new ArgumentNullException(nameof(readoutMetaData));
            return StoreFitPacketsInternal(fitPackets, readoutMetaData);
        }

        public Task StoreMissingOperationTime(ReadoutMetaData readoutMetaData)
        {
            if (readoutMetaData == null) throw new ArgumentNullException(nameof(readoutMetaData));
            return StoreMissingOperationTimeInternal(readoutMetaData);
        }

        
        private async Task StoreLongTermActivityInternal(DataLoggingWellbeingDto longTermData)
        {
            var longTermActivity = longTermData.ToLongTermActivity();
            await _configurationService.SetConfiguration(Component.Wellbeing.Contracts.ConfigurationKeys.TotalLongTermActivity, longTermActivity);
        }
        
        private async Task StoreReadoutMetaDataInternal(ReadoutMetaData readoutMetaData)
        {
            // These two keys are what the next readout loads as its previous values. Once a
            // non-zero operation time is written here, later runs are no longer treated as
            // initial.
            await _configurationService.SetConfiguration(ConfigurationKeys.LatestFitPacketReceived, readoutMetaData.CurrentFetchTimeStart);
            await _configurationService.SetConfiguration(ConfigurationKeys.LatestFitPacketOperationTime, readoutMetaData.CurrentOperationTime);
        }
        
        private async Task StoreFitPacketsInternal(IList<FitPacketDto> fitPackets, ReadoutMetaData readoutMetaData)
        {
            // Select with an index gives the first packet the current operation time and each
            // later one a value one lower. Example: a current time of 500 and three packets give
            // 500, 499 and 498. The sequence is lazy, so the GUIDs are created as SaveFitPackets
            // enumerates it.
            var fitPacketContainers = fitPackets.Select((packet, index) => new FitPacketPersistenceDto
            {
                Guid = System.Guid.NewGuid().ToString(),
                FitPacket = packet,
                OperationTime = readoutMetaData.CurrentOperationTime - index,
                PreviousOperationTime = readoutMetaData.PreviousOperationTime,
                FetchTime = readoutMetaData.CurrentFetchTimeStart,
                PreviousFetchTime = readoutMetaData.PreviousFetchTimeStart,
            });

            await _fitPacketPersistence.SaveFitPackets(fitPacketContainers);
        }

        private async Task StoreMissingOperationTimeInternal(ReadoutMetaData readoutMetaData)
        {
            var sellatixDifference = readoutMetaData.CurrentOperationTime - readoutMetaData.PreviousOperationTime;
            
            // the delta between current and previous retrieved operation time (sellatix) is larger than the FitPacketRingBuffer (96)
            // we lost "sellatixDifference - 96" minutes of activity log. 
            var isMissingFitPackets = sellatixDifference > FitPacketRingBufferSize;

            // At a difference of exactly 96 or less, nothing is added to the stored total.
            if (isMissingFitPackets)
            {
                // calculate and store the number of hours that could not be read out. 
                var missedOperationTimeHours = await _configurationService.GetConfiguration<double>(ConfigurationKeys.MissedOperationTimeHours);
                // Example: a previous time of 1000 and a current time of 1120 give a difference of
                // 120. That is 24 packets beyond the ring, so 24 / 4 = 6 hours are added to the
                // stored total.
                double packetCountMissing = sellatixDifference - FitPacketRingBufferSize;
                var newMissedOperationTimeHours = packetCountMissing / FitPacketsPerHour;
                
                var totalMissedOperationTimeHours = missedOperationTimeHours + newMissedOperationTimeHours;
                
                await _configurationService.SetConfiguration(ConfigurationKeys.MissedOperationTimeHours, totalMissedOperationTimeHours);
            }
        }
    }
}
