/*
 * Turns fit packets read from a hearing aid into per-minute FitbitPackage records and saves them.
 * SaveFitPackets runs the flow: it fills in a default latest-fit minute, then gives every package
 * an estimated one-minute time window built from fetch times, operation counters and restart
 * counts. Next it asks the data-logging handler whether long-term activity was reset. On a reset
 * it only stamps device and app metadata and saves. Otherwise it may first append artificial
 * packages for missing activity, then stamps, saves and records the caught-up long-term activity,
 * and later steps change the list built earlier in place.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Core.Logging;
using Component.HearingAidConnection.Abstractions;
using Component.Wellbeing.Contracts;
using Component.Wellbeing.Contracts.Models;
using Component.Wellbeing.Contracts.Services;
using Component.Wellbeing.Data.DeviceReadout.Interfaces.Utils;
using Component.Wellbeing.Data.DeviceReadout.Models;
using Microsoft.Extensions.Logging;
using Component.Wellbeing.Data.Processing.Services;
using RENBEVIA.Foundation.Bluetooth.Abstractions;
using RENBEVIA.Foundation.Bluetooth.Wellbeing.Abstractions;
using RENBEVIA.Foundation.Bluetooth.Wellbeing.Abstractions.Models;

namespace Component.Wellbeing.Data.DeviceReadout.Persistence
{
    public class FitPacketPersistence : IFitPacketPersistence
    {
        private readonly IFitbitPackageRepository _fitbitPackageRepository;
        private readonly IConfigurationService _configurationService;
        private readonly IDataLoggingChangesHandler _dataLoggingChangesHandler;
        private readonly IMissingActivityCalculator _missingActivityCalculator;
        private readonly IMissingActivityDistributor _missingActivityDistributor;
        private readonly ILogger<FitPacketPersistence> _logger;
        private readonly IBleHearingSystemProvider _hearingSystemProvider;
        private readonly IApplicationVersionService _applicationVersionService;
        private const string EstimatedPackagesReadFromHaMessage = "Estimated packages read from HA before calculation of missing activity";
        private const string ArtificialPackagesCreatedFromDistibutor = "Artificial packages created from distibutor";
        /// <summary>
        /// Each dto spans this many minutes: estimation windows shift by 15 minutes per position in
        /// the list, and the operation counter difference is multiplied by it to get buffered
        /// minutes.
        /// </summary>
        private const int PacketsInPackage = 15; // 15 minutes
        /// <summary>
        /// Substituted for a DataLoggingLatestFitMinute of 0 by
        /// SanitizeLatestFitMinuteForOldHiFirmware.
        /// </summary>
        private const int AverageLatestFitMinute = 7;

        [ExcludeFromCodeCoverage]
        public FitPacketPersistence(
            IFitbitPackageRepository fitbitPackageRepository,
            IConfigurationService configurationService,
            IDataLoggingChangesHandler dataLoggingChangesHandler,
            IMissingActivityCalculator missingActivityCalculator,
            IMissingActivityDistributor missingActivityDistributor,
            ILogger<FitPacketPersistence> logger,
            IBleHearingSystemProvider bleHearingSystemProvider,
            IApplicationVersionService applicationVersionService)
        {
            _fitbitPackageRepository = fitbitPackageRepository;
            _configurationService = configurationService;
            _dataLoggingChangesHandler = dataLoggingChangesHandler;
            _missingActivityCalculator = missingActivityCalculator;
            _missingActivityDistributor = missingActivityDistributor;
            _logger = logger;
            _hearingSystemProvider = bleHearingSystemProvider;
            _applicationVersionService = applicationVersionService;
        }

        public async Task<bool> SaveFitPackets(IEnumerable<FitPacketPersistenceDto> fitPacketPersistenceDtos)
        {
            // Materialized once because the dtos are enumerated several times (sanitizing,
            // counting, iterating, First).
            var fitPacketDtos = fitPacketPersistenceDtos.ToList();
            var serializationStatus = true;
            try
            {
                SanitizeLatestFitMinuteForOldHiFirmware(fitPacketDtos);

                var packetsToSave = await GetPacketsWithEstimationTimestamps(fitPacketDtos);
                var totalEstimatedPackages = packetsToSave.Count(x => x.Estimated);
                _logger.LogWithCustomDimensions(LogLevel.Debug, EstimatedPackagesReadFromHaMessage, GetEstimatedPackagesReadFromHaLoggerKeysValues(totalEstimatedPackages));

                // On a reset the packages skip missing-activity distribution and
                // UpsertCatchedUpLongTermActivity; the handler's configs are reset only after
                // SaveAll, so a failed save leaves them as they were.
                var longTermHandlingResult = await _dataLoggingChangesHandler.CheckForLongTermActivityReset();
                if (longTermHandlingResult.ShouldResetLongTermHandlingConfigs)
                {
                    packetsToSave = await AddMetaInfoToPackets(packetsToSave);
                    await _fitbitPackageRepository.SaveAll(packetsToSave);
                    await _dataLoggingChangesHandler.ResetLongTermHandlingConfigs(longTermHandlingResult);
                }
                else
                {
                    // Missing activity is distributed only when the reset check itself succeeded.
                    await SavePackets(packetsToSave, longTermHandlingResult.IsResetCheckSuccessful);
                }
            }
            catch (Exception e)
            {
                serializationStatus = false;
                _logger.LogError(e, "Failed to save fitbit packets");
            }

            return serializationStatus;
        }

        /// <summary>
        /// The first dto is treated as the newest: offset counts dtos already visited and pushes
        /// both window bounds back 15 minutes per step. Example with three dtos, no restarts,
        /// LatestFitMinute 7, PreviousFetchTime 11:00 and FetchTime 12:00: at offset 0 the max is
        /// 11:53 and the min 10:53 + 30 = 11:23, a 30-minute span, so package 1 gets 11:23–11:24.
        /// </summary>
        private async Task<List<FitbitPackage>> GetPacketsWithEstimationTimestamps(List<FitPacketPersistenceDto> packets)
        {
            var offset = 0;
            var averageTimeGap = GetAverageTimeGap(packets);
            var estimationGap = await _configurationService.GetConfiguration<TimeSpan>(ConfigurationKeys.EstimationGapTimeSpan);

            // counter starts at the total number of restarts (PacketNumber 1) and counts those not
            // yet passed, the current dto included.
            var counter = packets.Count(p => p.PacketNumber == 1);

            var restarts = 0;
            var packageCollection = new List<FitbitPackage>();
            foreach (var fitbitPacketPersistenceDto in packets)
            {
                var fitPacketPackage = fitbitPacketPersistenceDto.FitPacket.FitPackages.ToList();

                var fitPacketOccurrenceEstimationMax = GetFitPacketOccurrenceEstimationMax(offset, averageTimeGap, restarts, fitbitPacketPersistenceDto);
                var fitPacketOccurrenceEstimationMin = GetFitPacketOccurrenceEstimationMin(packets, offset, averageTimeGap, counter, fitbitPacketPersistenceDto);
                var fitPacketOccurrenceEstimationSpan = fitPacketOccurrenceEstimationMax - fitPacketOccurrenceEstimationMin;

                var fitPacketTimestampMin = fitPacketOccurrenceEstimationMin;
                // Windows are one minute wide; CreateFitbitPackage shifts both bounds by the
                // package's position within the dto.
                var fitPacketTimestampMax = fitPacketOccurrenceEstimationMin.AddMinutes(1);

                for (var i = 0; i < fitPacketPackage.Count; i++)
                {
                    // The span, and so the flag, is the same for every package of one dto; a
                    // package is estimated when the span exceeds the configured
                    // EstimationGapTimeSpan.
                    var isEstimated = IsPackageEstimated(fitPacketOccurrenceEstimationSpan, estimationGap);
                    var fitbitPackage = CreateFitbitPackage(fitPacketPackage[i], i + 1, fitbitPacketPersistenceDto, fitPacketTimestampMin, fitPacketTimestampMax, isEstimated);
                    packageCollection.Add(fitbitPackage);
                }

                offset++;
                // Updated after the packages are built, so the current dto's own restart counts
                // toward counter but not yet toward restarts.
                if (fitbitPacketPersistenceDto.PacketNumber == 1)
                {
                    counter--;
                    restarts++;
                }
            }

            return packageCollection;
        }

        private async Task SavePackets(List<FitbitPackage> packetsToSave, bool shouldDistributeMissedActivity)
        {
            // Both branches yield the caller's list; distribution appends artificial packages to
            // it in place.
            var packetsToBePersisted = shouldDistributeMissedActivity
                ? await AddMissingActivityPackages(packetsToSave)
                : packetsToSave;

            packetsToBePersisted = await AddMetaInfoToPackets(packetsToBePersisted);

            await _fitbitPackageRepository.SaveAll(packetsToBePersisted);
            // Receives the full saved list, artificial packages included.
            await _missingActivityCalculator.UpsertCatchedUpLongTermActivity(packetsToBePersisted);
        }

        private async Task<List<FitbitPackage>> AddMissingActivityPackages(List<FitbitPackage> packetsToSave)
        {
            // Missing activity is computed over the real packages only, before any artificial ones
            // are appended.
            var currentLtMissingActivity = await _missingActivityCalculator.CalculateMissingActivity(packetsToSave);
            var fitbitPackages = _missingActivityDistributor.GetDistributedPackages(currentLtMissingActivity, packetsToSave);

            var totalArtificialEstimatedPackages = fitbitPackages.Count(x => x.Artificial);
            _logger.LogWithCustomDimensions(LogLevel.Debug, ArtificialPackagesCreatedFromDistibutor, GetArtificiaPackagesCreatedFromDistibutorLoggerKeysValues(totalArtificialEstimatedPackages));

            packetsToSave.AddRange(fitbitPackages);

            return packetsToSave;
        }

        /// <summary>
        /// Earliest start: PreviousFetchTime minus the latest fit minute, moved forward 15 minutes
        /// for each dto after this one, plus one average gap per restart not yet passed
        /// (restartsBefore receives counter).
        /// </summary>
        private DateTime GetFitPacketOccurrenceEstimationMin(List<FitPacketPersistenceDto> packets, int offset, TimeSpan averageTimeGap, int restartsBefore, FitPacketPersistenceDto fitPacketPersistenceDto)
        {
            var fitPacketOccurrenceEstimationMin = fitPacketPersistenceDto.PreviousFetchTime;
            fitPacketOccurrenceEstimationMin = fitPacketOccurrenceEstimationMin.Subtract(TimeSpan.FromMinutes(fitPacketPersistenceDto.LatestFitMinute));
            fitPacketOccurrenceEstimationMin = fitPacketOccurrenceEstimationMin.AddMinutes((packets.Count - offset - 1) * PacketsInPackage);
            return fitPacketOccurrenceEstimationMin.AddMinutes(averageTimeGap.TotalMinutes * restartsBefore);
        }

        /// <summary>
        /// Latest start: FetchTime minus the latest fit minute, moved back 15 minutes per dto
        /// before this one and one average gap per passed restart beyond the first; Math.Max keeps
        /// that count at zero when none has passed.
        /// </summary>
        private DateTime GetFitPacketOccurrenceEstimationMax(int offset, TimeSpan averageTimeGap, int restartsAfter, FitPacketPersistenceDto fitbitPacketPersistenceDto)
        {
            var fitPacketOccurrenceEstimationMax = fitbitPacketPersistenceDto.FetchTime;
            fitPacketOccurrenceEstimationMax = fitPacketOccurrenceEstimationMax.Subtract(TimeSpan.FromMinutes(fitbitPacketPersistenceDto.LatestFitMinute));
            fitPacketOccurrenceEstimationMax = fitPacketOccurrenceEstimationMax.Subtract(TimeSpan.FromMinutes(offset * PacketsInPackage));
            return fitPacketOccurrenceEstimationMax.Subtract(TimeSpan.FromMinutes(averageTimeGap.TotalMinutes * Math.Max(restartsAfter - 1, 0)));
        }
        
        /// <summary>
        /// The count is logged under a key equal to the message text, formatted
        /// culture-invariantly.
        /// </summary>
        private IDictionary<string, string> GetEstimatedPackagesReadFromHaLoggerKeysValues(int totalEstimatedPackages) =>
            new Dictionary<string, string> { { EstimatedPackagesReadFromHaMessage, totalEstimatedPackages.ToString(CultureInfo.InvariantCulture) } };

        private IDictionary<string, string> GetArtificiaPackagesCreatedFromDistibutorLoggerKeysValues(int totalArtificialEstimatedPackages) =>
            new Dictionary<string, string> { { ArtificialPackagesCreatedFromDistibutor, totalArtificialEstimatedPackages.ToString(CultureInfo.InvariantCulture) } };

        /// <summary>
        /// Strictly greater: a span exactly equal to the configured gap is not estimated.
        /// </summary>
        private bool IsPackageEstimated(TimeSpan fitPacketOccurrenceEstimationSpan, TimeSpan timeSpanToMarkAPackageAsEstimated) =>
            fitPacketOccurrenceEstimationSpan.TotalMinutes > timeSpanToMarkAPackageAsEstimated.TotalMinutes;

        /// <summary>
        /// Spreads, over the restarts, the minutes between the first dto's PreviousFetchTime and
        /// FetchTime that its operation counter does not cover. Example: 120 minutes between
        /// fetches and a counter difference of 6 (90 buffered minutes) leave 30; with 2 restarts
        /// that is 15. Math.Round uses banker's rounding, so 12.5 becomes 12, and the result is
        /// negative if buffered minutes exceed elapsed ones.
        /// </summary>
        private TimeSpan GetAverageTimeGap(List<FitPacketPersistenceDto> packets)
        {
            // No dtos or no restarts give a zero gap, so the restart terms in both estimations
            // vanish.
            if (!packets.Any())
            {
                return TimeSpan.Zero;
            }

            var n = packets.Count(p => p.PacketNumber == 1);
            if (n == 0)
            {
                return TimeSpan.Zero;
            }

            var lastPacket = packets.First();

            var actualMinutes = (lastPacket.FetchTime - lastPacket.PreviousFetchTime).TotalMinutes;
            double bufferMinutes = (lastPacket.OperationTime - lastPacket.PreviousOperationTime) * PacketsInPackage;
            var timeGapSum = actualMinutes - bufferMinutes;
            return TimeSpan.FromMinutes(Math.Round(timeGapSum / n, 0));
        }

        /// <summary>
        /// Overwrites a latest fit minute of 0 on each fit packet with AverageLatestFitMinute,
        /// changing the packet objects the caller passed in; SaveFitPackets runs it before
        /// estimation.
        /// </summary>
        private static void SanitizeLatestFitMinuteForOldHiFirmware(IEnumerable<FitPacketPersistenceDto> fitPacketDtos)
        {
            var fitPackets = fitPacketDtos.Select(x => x.FitPacket);
            foreach (var fitPacket in fitPackets)
            {
                if (fitPacket.DataLoggingLatestFitMinute == 0)
                {
                    fitPacket.DataLoggingLatestFitMinute = AverageLatestFitMinute;
                }
            }
        }

        /// <summary>
        /// Each package gets a fresh Guid and is tied to its dto through PacketGuid; order is
        /// 1-based, so package n's window starts n-1 minutes after the dto's minimum. Artificial is
        /// false here; only the distributor supplies artificial packages.
        /// </summary>
        private static FitbitPackage CreateFitbitPackage(FitPacketPackageDto fitPaketPackage, int order, FitPacketPersistenceDto fitbitPacketPersistenceDto, DateTime fitPacketTimeStampMin, DateTime fitPacketTimeStampMax, bool isEstimated) =>
            new FitbitPackage
            {
                Guid = Guid.NewGuid().ToString(),
                PacketGuid = fitbitPacketPersistenceDto.Guid,
                Order = order,
                OwnVoiceRaw = (int)fitPaketPackage.OwnVoice,
                Class1Raw = (int)fitPaketPackage.Class1,
                Class2Raw = (int)fitPaketPackage.Class2,
                Class3Raw = (int)fitPaketPackage.Class3,
                Class4Raw = (int)fitPaketPackage.Class4,
                Class5Raw = (int)fitPaketPackage.Class5,
                Class6Raw = (int)fitPaketPackage.Class6,
                LevelMax = fitPaketPackage.LevelMax,
                LevelMean = fitPaketPackage.LevelMean,
                WindActivity = fitPaketPackage.WindActivity,
                Classes = fitPaketPackage.Classes,
                MobilityClass = fitPaketPackage.MobilityClass,
                Hp = fitPaketPackage.Hp,
                Levels = fitPaketPackage.Levels,
                PackageNumber = (int)fitbitPacketPersistenceDto.FitPacket.PacketNumber,
                FetchTime = fitbitPacketPersistenceDto.FetchTime,
                OperationTimeCounter = fitbitPacketPersistenceDto.OperationTime,
                LatestFitMinute = (int)fitbitPacketPersistenceDto.LatestFitMinute,
                EstimatedTimestampMin = fitPacketTimeStampMin + TimeSpan.FromMinutes(order - 1),
                EstimatedTimestampMax = fitPacketTimeStampMax + TimeSpan.FromMinutes(order - 1),
                StepCounter = fitPaketPackage.StepCounter,
                Estimated = isEstimated,
                Artificial = false
            };

        /// <summary>
        /// Reads the readout side once, then that side's firmware version and serial number, and
        /// stamps them with the app version onto every package in place; the device queries run
        /// even for an empty list.
        /// </summary>
        private async Task<List<FitbitPackage>> AddMetaInfoToPackets(List<FitbitPackage> packetsToSave)
        {
            var bleHearingSystem = _hearingSystemProvider.BleHearingSystem;

            var readOutSide = await bleHearingSystem.Wellbeing().GetReadoutSide();
            var firmwareVersion = await bleHearingSystem.FirmwareVersion().GetAsync(readOutSide);

            var serialNumber = bleHearingSystem.DiscoveryInformation().GetSerialNumber(readOutSide);
            var appVersion = _applicationVersionService.CurrentVersion.ToString();

            foreach (var fitbitPackage in packetsToSave)
            {
                fitbitPackage.HearingAidFirmwareVersion = firmwareVersion.ToString();
                fitbitPackage.HearingAidSerialNumber = serialNumber;
                fitbitPackage.AppVersion = appVersion;
            }

            return packetsToSave;
        }
    }
}
