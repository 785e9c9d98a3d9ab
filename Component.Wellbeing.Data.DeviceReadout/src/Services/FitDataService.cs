/*
 * Runs a FIT packet readout whenever the injected trigger raises PollFitPackets. Runs are
 * serialised by a one-slot semaphore. Each run checks the connection and builds metadata from the
 * device operation timer and the values stored by the last run. It then either records a baseline
 * on the first run, or reads the new packets and long-term activity and stores everything through
 * the store service. Progress goes out through IDataReadoutLifecycle, and Ended is raised even if
 * the readout throws. The stored operation time becomes the next run's previous value, which ties
 * consecutive runs together.
 */
using Component.Contracts;
using Component.Core.Logging;
using Component.Wellbeing.Contracts.Models.WellbeingEventArgs;
using Component.Wellbeing.Contracts.Services;
using Component.Wellbeing.Data.DeviceReadout.Interfaces.Services;
using Component.Wellbeing.Data.DeviceReadout.Models;
using Component.Wellbeing.Data.DeviceReadout.Utils;
using Microsoft.Extensions.Logging;
using ObjectsComparer;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using RENBEVIA.Foundation.Bluetooth.Wellbeing.Abstractions.Models;

namespace Component.Wellbeing.Data.DeviceReadout.Services
{
    public class FitDataService : IFitDataService
    {
        private readonly IFitDataReadout _fitDataReadout;
        private readonly IConfigurationService _configurationService;
        private readonly IDateTimeProvider _dateTimeProvider;
        private readonly IDataReadoutLifecycle _dataReadoutLifecycle;
        private readonly IFitDataStoreService _fitDataStoreService;
        private readonly IDataTrackingService _dataTrackingService;
        private readonly ILogger<FitDataService> _logger;

        /// <summary>
        /// This is the most packets one readout will read; the count is one packet per unit of
        /// operation-time difference, capped here.
        /// </summary>
        private const int FitPacketRingBufferSize = 96;
        /// <summary>
        /// This is the number of attempts per packet in WithRetries; after 15 null results the
        /// packet is taken as null.
        /// </summary>
        private const int NumberOfRetries = 15;
        private readonly SemaphoreSlim _semaphoreSlim;

        /// <summary>
        /// Adding a handler immediately invokes just that handler with the current completion flag,
        /// so a late subscriber still learns whether the initial readout already happened. Raising
        /// later reaches all subscribers.
        /// </summary>
        public event EventHandler<InitialReadoutCompleteEventArgs> InitialReadoutComplete
        {
            add
            {
                _initialReadoutComplete += value;
                value?.Invoke(this, new InitialReadoutCompleteEventArgs(isInitialReadoutComplete));
            }
            remove => _initialReadoutComplete -= value;
        }

        public FitDataService(IFitDataReadout fitDataReadout, IConfigurationService configurationService,
            IDateTimeProvider dateTimeProvider, IDataReadoutLifecycle dataReadoutLifecycle,
            IFitDataStoreService fitDataStoreService, IFitPacketReadoutTrigger fitPacketReadoutTrigger,
            IDataTrackingService dataTrackingService, ILogger<FitDataService> logger)
        {
            // With a count of 1 and a maximum of 1, only one readout runs at a time; overlapping
            // triggers wait their turn rather than being dropped.
            _semaphoreSlim = new SemaphoreSlim(1, 1);
            
            _fitDataReadout = fitDataReadout;
            _configurationService = configurationService;
            _dateTimeProvider = dateTimeProvider;
            _dataReadoutLifecycle = dataReadoutLifecycle;
            _fitDataStoreService = fitDataStoreService;
            _dataTrackingService = dataTrackingService;
            _logger = logger;
            _comparer = new Comparer();

            // Packets that differ only in DataLoggingLatestFitMinute count as equal, which
            // ReadFitPackets relies on to spot a repeated packet.
            _comparer.IgnoreMember(() => new FitPacketDto().DataLoggingLatestFitMinute);
        
            // Readouts start only from this trigger.
            fitPacketReadoutTrigger.PollFitPackets += OnReadoutTriggered;
        }

        private readonly Comparer _comparer;
        private bool isInitialReadoutComplete;
        private event EventHandler<InitialReadoutCompleteEventArgs> _initialReadoutComplete; 

        /// <summary>
        /// Exceptions are caught here because an exception leaving an async void handler cannot be
        /// observed by the event's raiser. Releasing in finally lets the next trigger proceed after
        /// a failure.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private async void OnReadoutTriggered(object sender, FitPacketReadoutTriggerEventArgs args)
        {
            try
            {
                await _semaphoreSlim.WaitAsync();
                await OnReadoutTriggeredInternal(sender, args);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "FitPacket readout failed");
            }
            finally
            {
                _semaphoreSlim.Release();
            }
        }

        /// <summary>
        /// Performs the work of one readout. Callers other than OnReadoutTriggered get no locking.
        /// </summary>
        internal async Task OnReadoutTriggeredInternal(object sender, FitPacketReadoutTriggerEventArgs args)
        {
            _logger.LogDebug("FitPacket readout triggered");
            
            var hearingAidsConnected = await _fitDataReadout.AreHearingAidsConnected();
            if (!hearingAidsConnected)
            {
                _logger.LogDebug("Hearing Aids are not connected - skip readout");
                return;
            }

            var readoutMetaData = await GetReadoutMetaData();
            // args may be null, leaving ReadoutReason null; that null still goes into the log
            // dimensions and the tracking event.
            readoutMetaData.ReadoutReason = args?.ReadoutReason;
            
            // A stored previous operation time of 0 is treated as meaning there was no earlier
            // readout, so no packet range can be computed yet.
            var isInitialReadout = IsInitialReadout(readoutMetaData);
            
            if (isInitialReadout)
            {
                var customDimensions = GetReadoutCustomDimensions(readoutMetaData);
                _logger.LogWithCustomDimensions(LogLevel.Information, "FitPacket readout - initial readout -> skip", customDimensions);
                
                // store the meta-data so that the next readout may read out all FitPackets of the day based on the latest FitPacket offset
                // and the fact that only 96 FitPackets are stored on the hearing system
                await _fitDataStoreService.StoreReadoutMetaData(readoutMetaData);

                // The flag is set before raising, so both current handlers and later subscribers
                // see true; this class never sets it back to false.
                isInitialReadoutComplete = true;
                RaiseInitialReadoutCompleteEvent();
                
                return;
            }
            
            // Example: a previous time of 1000 and a current time of 1010 give 10 packets.
            var numberOfPacketsToRead = GetNumberOfPacketsToRead(readoutMetaData);
            
            await PerformReadout(numberOfPacketsToRead, readoutMetaData);
        }

        private async Task PerformReadout(int numberOfPacketsToRead, ReadoutMetaData readoutMetaData)
        {
            // The count is zero when the timer did not advance, so no lifecycle events fire and
            // the stored metadata is left as it was for the next run to compare against.
            if (numberOfPacketsToRead == 0) return;
            
            try
            {
                var customDimensions = GetReadoutCustomDimensions(readoutMetaData);
                _logger.LogWithCustomDimensions(LogLevel.Information, "FitPacket readout - Start", customDimensions);
                // Started carries the planned count, but ReadFitPackets may read more when it
                // skips repeated packets, up to 96.
                _dataReadoutLifecycle.InvokeDataReadoutStarted(numberOfPacketsToRead);

                var fitPackets = await ReadFitPackets(numberOfPacketsToRead);

                var longTermActivity = await ReadLongTermActivity();

                await TrackReadoutEvent(readoutMetaData);

                _logger.LogInformation("FitPacket readout - End");
                
                // If the long-term read failed and returned null, StoreLongTermActivity throws
                // before packets or metadata are stored, so the next run covers the same
                // operation-time range again.
                await StoreData(fitPackets, longTermActivity, readoutMetaData);
            }
            finally
            {
                // Ended is raised on every path past the zero check, including exceptions, so
                // listeners always see a start matched by an end.
                _dataReadoutLifecycle.InvokeDataReadoutEnded();
            }
        }

        /// <summary>
        /// Times use a fixed invariant pattern so logged values do not depend on the device
        /// culture.
        /// </summary>
        private static Dictionary<string, string> GetReadoutCustomDimensions(ReadoutMetaData readoutMetaData)
        {
            return new Dictionary<string, string>
            {
                { "ReadoutReason", readoutMetaData.ReadoutReason },
                { "PreviousOperationTime", readoutMetaData.PreviousOperationTime.ToString() },
                { "CurrentOperationTime", readoutMetaData.CurrentOperationTime.ToString() },
                { "PreviousFetchTimeStart", readoutMetaData.PreviousFetchTimeStart.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) },
                { "CurrentFetchTimeStart", readoutMetaData.CurrentFetchTimeStart.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) }
            };
        }

        private async Task TrackReadoutEvent(ReadoutMetaData readoutMetaData)
        {
            await _dataTrackingService.TrackEvent(new Component.Contracts.Models.DataTrackingEvent("WellbeingReadout")
            {
                { "CurrentReadoutTime", readoutMetaData.CurrentFetchTimeStart },
                { "PreviousReadoutTime", readoutMetaData.PreviousFetchTimeStart },
                { "CurrentOperationTime", readoutMetaData.CurrentOperationTime },
                { "PreviousOperationTime", readoutMetaData.PreviousOperationTime },
                { "ReadoutReason", readoutMetaData.ReadoutReason }
            });
        }

        private static bool IsInitialReadout(ReadoutMetaData readoutMetaData)
        {
            return readoutMetaData.PreviousOperationTime == 0;
        }

        private static int GetNumberOfPacketsToRead(ReadoutMetaData readoutMetaData)
        {
            // This also covers a timer that reads lower than the stored value, for example 0 from
            // a failed ReadOperationTimer.
            if (readoutMetaData.PreviousOperationTime >= readoutMetaData.CurrentOperationTime) 
                return 0;

            // Example: a previous time of 1000 and a current time of 1200 give 200, which is
            // capped to 96.
            return Math.Min(readoutMetaData.CurrentOperationTime - readoutMetaData.PreviousOperationTime, FitPacketRingBufferSize);
        }

        private async Task<ReadoutMetaData> GetReadoutMetaData()
        {
            var currentFetchStartTime = _dateTimeProvider.Now;
            
            // A failed timer read yields 0, which makes GetNumberOfPacketsToRead return 0 for any
            // stored previous value of 0 or more.
            var sellatixUintDevice = await _fitDataReadout.ReadOperationTimer(default);
            var currentOperationTime = (int)sellatixUintDevice;
            
            // Both previous values are the ones StoreReadoutMetaData wrote at the end of the last
            // run that got that far.
            var previousReadout = await _configurationService.GetConfiguration<DateTime>(ConfigurationKeys.LatestFitPacketReceived);
            var previousFetchStartTime = previousReadout;
            
            var previousOperationTime = await _configurationService.GetConfiguration<int>(ConfigurationKeys.LatestFitPacketOperationTime);
            
            _logger.LogDebug($"PreviousOperationTime: {previousOperationTime}, CurrentOperationTime: {currentOperationTime}");

            var readoutMetaData = new ReadoutMetaData
            {
                CurrentFetchTimeStart = currentFetchStartTime,
                CurrentOperationTime = currentOperationTime,
                PreviousFetchTimeStart = previousFetchStartTime,
                PreviousOperationTime = previousOperationTime,
            };

            return readoutMetaData;
        }

        private Task<DataLoggingWellbeingDto> ReadLongTermActivity()
        {
            return _fitDataReadout.ReadLongTermActivity(default);
        }

        private async Task<List<FitPacketDto>> ReadFitPackets(int numberOfPacketsToRead)
        {
            var fitPackets = new List<FitPacketDto>();
            FitPacketDto previousFitPacket = null;
            
            var offset = 0;

            // numberOfPacketsToRead can grow inside the loop, so the bound is re-checked on every
            // pass.
            while (offset < numberOfPacketsToRead)
            {
                // Offsets run from 0 upward. A packet's position in the returned list, not its
                // offset, later decides its operation time in the store service.
                var fitPacket = await ReadFitPacketWithRetries((uint)offset);
                    
                // Each packet is compared only with the last kept one. A repeat extends the read
                // by one, capped at 96. Example: with 10 to read, if offset 3 repeats offset 2,
                // the loop runs through offset 10.
                if (_comparer.Compare(fitPacket, previousFitPacket))
                {
                    // FitPackets are identical, therefore read the next packet, in the hope to identify a new packet
                    _logger.LogDebug($"Packet with offset {offset} already exists - skip packet");
                    numberOfPacketsToRead = Math.Min(numberOfPacketsToRead + 1, FitPacketRingBufferSize);
                }
                else
                {
                    // A null packet (all retries failed) is not added, but it still becomes
                    // previousFitPacket and progress is still reported.
                    if (fitPacket != null)
                        fitPackets.Add(fitPacket);

                    _dataReadoutLifecycle.InvokeDataReadoutProgress(offset);
                
                    previousFitPacket = fitPacket;
                }
                    
                offset++;
            }

            return fitPackets;
        }

        private Task<FitPacketDto> ReadFitPacketWithRetries(uint offset = 0)
        {
            return WithRetries(NumberOfRetries, 
                async () => await _fitDataReadout.ReadFitPacket(offset, CancellationToken.None));
        }

        /// <summary>
        /// Null counts as failure. For value types the boxed result is never null, so the first
        /// result is returned.
        /// </summary>
        private async Task<T> WithRetries<T>(int numberOfRetries, Func<Task<T>> readout)
        {
            var retry = 0;
            
            while (retry < numberOfRetries)
            {
                var result = await readout();
                if (!Equals(result, null)) return result;
                
                retry++;
            }

            // After the last failed attempt, default (null for packets) is returned; the attempts
            // run back to back with no delay.
            return default;
        }

        private async Task StoreData(List<FitPacketDto> fitPackets, DataLoggingWellbeingDto longTermData, ReadoutMetaData readoutMetaData)
        {
            await _fitDataStoreService.StoreLongTermActivity(longTermData);
            
            await _fitDataStoreService.StoreFitPackets(fitPackets, readoutMetaData);
            
            await _fitDataStoreService.StoreReadoutMetaData(readoutMetaData);
            
            await _fitDataStoreService.StoreMissingOperationTime(readoutMetaData);
        }

        private void RaiseInitialReadoutCompleteEvent()
        {
            _initialReadoutComplete?.Invoke(this, new InitialReadoutCompleteEventArgs(isInitialReadoutComplete));
        }
    }
}
