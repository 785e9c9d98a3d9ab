using System;
using Component.Contracts.Models;
using Component.Wellbeing.Contracts.Models;

namespace Component.Wellbeing.Data.DeviceReadout
{
    /// <summary>
    /// Keys for the settings kept by the device readout. Most are scoped under ServiceName, but
    /// MissedOperationTimeHours and TotalLongTermActivity are stored under the "Wellbeing" scope
    /// instead.
    /// </summary>
    public static class ConfigurationKeys
    {
        /// <summary>
        /// Scope for every key built by CreateConfigurationKey and for EstimationGapTimeSpan.
        /// Renaming it moves those keys to a new scope, so values already stored would no longer be
        /// found.
        /// </summary>
        public const string ServiceName = "DeviceInteraction";

        /// <summary>
        /// Keys built here have no explicit default, unlike EstimationGapTimeSpan and
        /// MissedOperationTimeHours.
        /// </summary>
        private static ConfigurationKey<T> CreateConfigurationKey<T>(string configName)
        {
            return new ConfigurationKey<T>(ServiceName, configName);
        }

        /// <summary>
        /// The latest time which was required to successfully retrieve fit packets from the hearing system
        /// </summary>
        public static readonly ConfigurationKey<int> LatestFitPacketOperationTime =
            CreateConfigurationKey<int>(nameof(LatestFitPacketOperationTime));

        /// <summary>
        /// The date and time when the latest fit packet(s) was/were successfully received from the hearing system
        /// </summary>
        public static readonly ConfigurationKey<DateTime>
            LatestFitPacketReceived = CreateConfigurationKey<DateTime>(nameof(LatestFitPacketReceived));

        /// <summary>
        /// A date and time in format UTC which is holding the timestamp on the latest data logging initialization
        /// </summary>
        public static readonly ConfigurationKey<DateTime> LatestDataLoggingReset = CreateConfigurationKey<DateTime>(nameof(LatestDataLoggingReset));

        /// <summary>
        /// The maximum crash time of the hearing system in the Wellbeing feature.
        /// When this threshold is exceeded, an estimation interval is made.
        /// In this case, no values are taken from the hearing system during this period.
        /// The threshold is defined by the ConfigurationKey "MissedOperationTimeHours".
        /// If the threshold has not been exceeded, values are read from the hearing system.
        /// This is done using binary packets - the fit packets feature (GetFitPacketsWithCommandAsync) in the RENBEVIA framework.
        /// </summary>
        public static readonly ConfigurationKey<TimeSpan> EstimationGapTimeSpan = new ConfigurationKey<TimeSpan>(ConfigurationKeys.ServiceName,
            nameof(EstimationGapTimeSpan),
            defaultValue: TimeSpan.FromMinutes(60)
        );

        /// <summary>
        /// A threshold from when on missed activity in the days between will be estimated.
        /// If the operation time (crash time of the device) is above the time the fetching of data will be skipped
        /// and no estimation will be calculated.
        /// The default value of "0" is no threshold.
        /// </summary>
        public static readonly ConfigurationKey<double> MissedOperationTimeHours = new ConfigurationKey<double>(
            "Wellbeing",
            nameof(MissedOperationTimeHours),
            defaultValue: 0
        );

        /// <summary>
        /// Holding all accumulated long term activity data since initialization
        ///
        /// Since this is a debug key, this key is not integrated into the Wellbeing component resetting mechanism.
        /// If this key is being reset, the feature will start behaving unexpectedly.
        /// </summary>
        public static readonly ConfigurationKey<LongTermActivity> TotalLongTermActivity = new ConfigurationKey<LongTermActivity>("Wellbeing", nameof(TotalLongTermActivity));
    }
}
