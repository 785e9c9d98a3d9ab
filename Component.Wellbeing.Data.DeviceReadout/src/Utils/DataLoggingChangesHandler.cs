/*
 * Decides whether the long-term activity baseline must be rebuilt after the hearing system's data
 * logging was initialized or reset, and stores the rebuilt values. CheckForLongTermActivityReset
 * asks the reset detector. On initialization or reset, it derives a caught-up activity from the
 * stored TotalLongTermActivity, trimming each mobility class by up to 15 minutes.
 * ResetLongTermHandlingConfigs then writes that activity, the reset time and the estimation date
 * to configuration and logs the activity. It reads the two dates with .Value, so it relies on a
 * result that carries both, such as the one built by the reset branch.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Core.Logging;
using Component.Wellbeing.Contracts.Models;
using Component.Wellbeing.Data.DeviceReadout.Interfaces.Utils;
using Component.Wellbeing.Data.DeviceReadout.Models;
using Microsoft.Extensions.Logging;

namespace Component.Wellbeing.Data.DeviceReadout.Utils
{
    public class DataLoggingChangesHandler : IDataLoggingChangesHandler
    {
        private readonly IDataLoggingResetDetector _resetDetector;
        private readonly IConfigurationService _configurationService;
        private readonly IDateTimeProvider _dateTimeProvider;
        private readonly ILogger<DataLoggingChangesHandler> _logger;
        /// <summary>
        /// Minutes taken off each accumulated mobility class when the baseline is rebuilt;
        /// GetMinimalPossibleMinutes applies it.
        /// </summary>
        private const int PossibleIgnoredTime = 15;
        private const string InitialCatchedUpLongTermActivityMessage = "Initialized CatchedUpLongTermActivity";


        public DataLoggingChangesHandler(IConfigurationService configurationService, 
            IDataLoggingResetDetector resetDetector, IDateTimeProvider dateTimeProvider, 
            ILogger<DataLoggingChangesHandler> logger)
        {
            _configurationService = configurationService;
            _resetDetector = resetDetector;
            _logger = logger;
            _dateTimeProvider = dateTimeProvider;
        }

        public async Task<LongTermHandlingResult> CheckForLongTermActivityReset()
        {
            CheckResetResult checkResetResult;
            try
            {
                checkResetResult = await _resetDetector.CheckIfResetHappened();
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Failed to check DataLogging reset");
                // A failed check gives a result whose first flag is false. This keeps a failure
                // distinct from a successful check that found nothing, which returns (true,
                // false).
                return new LongTermHandlingResult(false, false);
            }

            // Initialization (no stored reset time or estimation date yet) and a newer device
            // reset timestamp both lead to rebuilding the baseline.
            if (checkResetResult.IsInitializationNeeded || checkResetResult.IsResetDetected)
            {
                var catchedUpLongTermActivity = await CalculateNewCatchedUpLongTermActivity();
                // Both detector branches that set either flag also pass the read-out timestamp, so
                // ResetDateTime has a value here.
                return new LongTermHandlingResult(true, true, checkResetResult.ResetDateTime.Value,
                    _dateTimeProvider.UtcNow,
                    catchedUpLongTermActivity);
            }

            // The check worked but nothing changed, so nothing needs to be written to
            // configuration.
            return new LongTermHandlingResult(true, false);
        }

        public async Task ResetLongTermHandlingConfigs(LongTermHandlingResult longTermHandlingResult)
        {
            // The three writes are awaited one after another. If a later write throws, the earlier
            // ones stay stored and the log line is not written.
            await _configurationService.SetConfiguration(Component.Wellbeing.Contracts.ConfigurationKeys.CatchedUpLongTermActivity, longTermHandlingResult.CatchedUpLongTermActivity);
            await _configurationService.SetConfiguration(ConfigurationKeys.LatestDataLoggingReset, longTermHandlingResult.LatestDataLoggingReset.Value);
            await _configurationService.SetConfiguration(Component.Wellbeing.Contracts.ConfigurationKeys.PreviousEstimationDate, longTermHandlingResult.PreviousEstimationDate.Value);
            // The dimensions are built from the same activity that was just stored, so the log
            // entry mirrors the new configuration.
            LogActivities(InitialCatchedUpLongTermActivityMessage, GetLongTermActivityLoggerKeysValues(longTermHandlingResult.CatchedUpLongTermActivity));
        }

        private async Task<LongTermActivity> CalculateNewCatchedUpLongTermActivity()
        {
            // Reads the TotalLongTermActivity key from the Contracts ConfigurationKeys class, not
            // the identically named key in this project's ConfigurationKeys.
            var accumulatedLongTermActivity = await _configurationService.GetConfiguration(Component.Wellbeing.Contracts.ConfigurationKeys.TotalLongTermActivity);
            // Steps is copied unchanged and WearingTime is not assigned. Only the six mobility
            // classes are trimmed.
            LongTermActivity catchedUpLongTermActivity = new LongTermActivity
            {
                Motionless = GetMinimalPossibleMinutes(accumulatedLongTermActivity.Motionless),
                Relaxing = GetMinimalPossibleMinutes(accumulatedLongTermActivity.Relaxing),
                LessActive = GetMinimalPossibleMinutes(accumulatedLongTermActivity.LessActive),
                MoreActive = GetMinimalPossibleMinutes(accumulatedLongTermActivity.MoreActive),
                Sports = GetMinimalPossibleMinutes(accumulatedLongTermActivity.Sports),
                StrenuousSports = GetMinimalPossibleMinutes(accumulatedLongTermActivity.StrenuousSports),
                Steps = accumulatedLongTermActivity.Steps
            };

            return catchedUpLongTermActivity;
        }

        /// <summary>
        /// Clamps at zero so the uint subtraction cannot wrap around. For example, 40 gives 25,
        /// while 10 or 15 give 0.
        /// </summary>
        private uint GetMinimalPossibleMinutes(uint minutes)
        {
            if (minutes <= PossibleIgnoredTime)
            {
                return 0;
            }
            return minutes - PossibleIgnoredTime;
        }

        private void LogActivities(string message, Dictionary<string, string> customDimensions)
        {
            _logger.LogWithCustomDimensions(LogLevel.Information, message, customDimensions);
        }

        private Dictionary<string, string> GetLongTermActivityLoggerKeysValues(LongTermActivity longTermActivity)
        {
            // A null activity yields an empty dictionary, so the log entry is still written, just
            // without dimensions.
            if (longTermActivity == null)
            {
                return new Dictionary<string, string>();
            }

            // All values are formatted with the invariant culture, so numbers look the same in
            // logs whatever the device locale.
            return new Dictionary<string, string>
            {
                {"Motionless", longTermActivity.Motionless.ToString(CultureInfo.InvariantCulture)},
                {"Relaxing" , longTermActivity.Relaxing.ToString(CultureInfo.InvariantCulture)},
                {"LessActive" , longTermActivity.LessActive.ToString(CultureInfo.InvariantCulture)},
                {"MoreActive" , longTermActivity.MoreActive.ToString(CultureInfo.InvariantCulture)},
                {"Sports" , longTermActivity.Sports.ToString(CultureInfo.InvariantCulture)},
                {"StrenuousSports" , longTermActivity.StrenuousSports.ToString(CultureInfo.InvariantCulture)},
                {"WearingTime" , longTermActivity.WearingTime.ToString(CultureInfo.InvariantCulture)},
                {"Steps" , longTermActivity.Steps.ToString(CultureInfo.InvariantCulture)},
            };
        }


    }
}
