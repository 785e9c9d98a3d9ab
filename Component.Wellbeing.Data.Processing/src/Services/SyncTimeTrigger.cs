using Component.Contracts;
using Component.Core.Logging;
using Component.Wellbeing.Contracts;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Component.Wellbeing.Data.Processing.Services
{
    /// <summary>
    /// The Sync time trigger. Manages what it's going to be logged, when a new fitbit package is received by the gateway app.  
    /// </summary>
    public class SyncTimeTrigger
    {
        private readonly IConfigurationService _configurationService;
        private readonly IDateTimeProvider _dateTimeProvider;
        private readonly ILogger<SyncTimeTrigger> _logger;
        private const string OnFitBitMessage = "On New Fitbit Package Received";

        /// <summary>
        /// Initializes a new instance of the <see cref="SyncTimeTrigger"/> class to manage the logging tag of new fitbit package received.
        /// </summary>
        /// <param name="fitbitPackageRepository">The Fitbit packages repository.</param>
        /// <param name="configurationService">The Configuration Service.</param>
        /// <param name="dateTimeProvider">The Date Time Provider.</param>
        /// <param name="logger">The logger.</param>
        public SyncTimeTrigger(IFitbitPackageRepository fitbitPackageRepository, IConfigurationService configurationService,
            IDateTimeProvider dateTimeProvider, ILogger<SyncTimeTrigger> logger)
        {
            _configurationService = configurationService;
            _dateTimeProvider = dateTimeProvider;
            _logger = logger;
            // The handler subscribes here and is never removed, so it lives as long as the
            // repository.
            fitbitPackageRepository.NewFitbitPackageReceived += OnNewFitbitPackageReceived;
        }

        /// <summary>
        /// Triggered by the event NewFitbitPackageReceived to save "sync go" statistics. Takes care of calculate the number of days since the last sync
        /// (ElapsedDaysSincePreviousSync) and stores the time of the actual Fitpackage (LatestFitPackageReceived).
        /// </summary>
        /// <param name="sender">The new fitbit package received.</param>
        /// <param name="eventArgs">The data of the arguments.</param>
        private async void OnNewFitbitPackageReceived(object sender, System.EventArgs eventArgs)
        {
            // The configuration must be updated before the log values are read back, otherwise the
            // log would show the previous sync.
            await SetSyncTriggerConfigs();
            _logger.LogWithCustomDimensions(LogLevel.Information, OnFitBitMessage, await GetLoggerKeysValues());
        }

        /// <summary>
        /// Set the sync trigger configurations(ElapsedDaysSincePreviousSync, LatestFitPackageReceived).
        /// </summary>
        private async Task SetSyncTriggerConfigs()
        {
            var latestFitPackageReceived = await _configurationService.GetConfiguration<System.DateTime>(Wellbeing.Contracts.ConfigurationKeys.LatestFitPackageReceived);
            // An unset value is default(DateTime). ToUniversalTime on it stays at default only if
            // the value's kind is Utc; otherwise the local offset can shift it.
            var latestFitPackageReceivedDateTimeUtc = latestFitPackageReceived.ToUniversalTime();
            var currentTime = _dateTimeProvider.UtcNow;
            // On the first sync there is no previous time, so the elapsed days are recorded as 0.
            if (latestFitPackageReceived == default)
            {
                await _configurationService.SetConfiguration(Wellbeing.Contracts.ConfigurationKeys.ElapsedDaysSincePreviousSync, 0d);
            }
            else
            {
                var elapsedDaysSincePreviousSync = (currentTime - latestFitPackageReceivedDateTimeUtc).TotalDays;
                await _configurationService.SetConfiguration(Wellbeing.Contracts.ConfigurationKeys.ElapsedDaysSincePreviousSync, elapsedDaysSincePreviousSync);
            }
            
            // The current UTC time is stored for the next comparison, replacing the previous
            // value.
            await _configurationService.SetConfiguration(Wellbeing.Contracts.ConfigurationKeys.LatestFitPackageReceived, currentTime);
        }
        
        /// <summary>
        /// Gets the logger keys values.
        /// </summary>
        private async Task<Dictionary<string, string>> GetLoggerKeysValues()
        {
            // The log keys use the constant names, not their configuration values.
            var elapsedDaysSincePreviousSyncKey = nameof(Wellbeing.Contracts.ConfigurationKeys.ElapsedDaysSincePreviousSync);
            var latestFitPackageReceivedKey = nameof(Wellbeing.Contracts.ConfigurationKeys.LatestFitPackageReceived);
            var elapsedDaysSincePreviousSyncValue =
                await _configurationService.GetConfiguration<double>(Wellbeing.Contracts.ConfigurationKeys.ElapsedDaysSincePreviousSync);
            var latestFitPackageReceivedValue =
                await _configurationService.GetConfiguration<System.DateTime>(Wellbeing.Contracts.ConfigurationKeys.LatestFitPackageReceived);
            return new Dictionary<string, string>()
            {
                {elapsedDaysSincePreviousSyncKey, elapsedDaysSincePreviousSyncValue.ToString(CultureInfo.CurrentCulture)},
                {latestFitPackageReceivedKey, latestFitPackageReceivedValue.ToString(CultureInfo.CurrentCulture)}
            };
        }
    }
}
