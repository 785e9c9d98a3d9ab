using System;
using Component.Contracts.Models;
using Component.Wellbeing.Contracts.Models;

namespace Component.Wellbeing.Data.Processing
{
    /// <summary>
    /// Keys of the data processing. The class shadows the wellbeing contract's keys for every file
    /// under this namespace, so the contract keys read here stand in it under the same names.
    /// </summary>
    public static class ConfigurationKeys
    {
        private const string ServiceName = "WellbeingDataProcessing";

        /// <summary>
        /// UTC end of the last 30-minute block the backend accepted; the next upload starts there.
        /// </summary>
        public static readonly ConfigurationKey<DateTime> LastRecordFetchDateTime = new ConfigurationKey<DateTime>(ServiceName, nameof(LastRecordFetchDateTime));

        /// <summary>
        /// Whether the hearing aids count steps, as first asked; null until then.
        /// </summary>
        public static readonly ConfigurationKey<bool?> IsStepCountSupported = new ConfigurationKey<bool?>(ServiceName, nameof(IsStepCountSupported));

        /// <summary>
        /// Random data in place of the calculated data; the same key as the NormeVan setting.
        /// </summary>
        public static readonly ConfigurationKey<bool> UseWellbeingMockData = new ConfigurationKey<bool>("WellbeingData", "UseWellbeingMockData", false);

        public static readonly ConfigurationKey<LongTermActivity> TotalLongTermActivity = Contracts.ConfigurationKeys.TotalLongTermActivity;

        public static readonly ConfigurationKey<LongTermActivity> CatchedUpLongTermActivity = Contracts.ConfigurationKeys.CatchedUpLongTermActivity;

        public static readonly ConfigurationKey<MissingActivity> MissingLongTermActivity = Contracts.ConfigurationKeys.MissingLongTermActivity;

        public static readonly ConfigurationKey<DateTime> PreviousEstimationDate = Contracts.ConfigurationKeys.PreviousEstimationDate;

        public static readonly ConfigurationKey<DateTime> LatestFitPackageReceived = Contracts.ConfigurationKeys.LatestFitPackageReceived;

        public static readonly ConfigurationKey<double> ElapsedDaysSincePreviousSync = Contracts.ConfigurationKeys.ElapsedDaysSincePreviousSync;

        public static readonly ConfigurationKey<double> MissedOperationTimeHours = Contracts.ConfigurationKeys.MissedOperationTimeHours;
    }

    /// <summary>
    /// Keys that other components write and the data processing reads, under their owners'
    /// service names.
    /// </summary>
    public static class ConsumedConfigurationKeys
    {
        private const string Adb2CServiceName = "Component.ADB2CAuthorization";

        public static readonly ConfigurationKey<string> ClaimUserId = new ConfigurationKey<string>(Adb2CServiceName, nameof(ClaimUserId));

        public static readonly ConfigurationKey<string> ClaimEmailId = new ConfigurationKey<string>(Adb2CServiceName, nameof(ClaimEmailId));

        public static readonly ConfigurationKey<DateTime> Adb2CUserSignedInDate = Contracts.ConfigurationKeys.Adb2CUserSignedInDate;

        public static readonly ConfigurationKey<string> BackendEnvironment = new ConfigurationKey<string>("BackendConfiguration", nameof(BackendEnvironment));

        /// <summary>
        /// The missed operation hours at the last dismissal of the sync reminder (NormeVan's key).
        /// </summary>
        public static readonly ConfigurationKey<double> PopupShownForMissedOperationTimeHours = new ConfigurationKey<double>("WellbeingData", "POPUP_SHOWN_FOR_MISSED_OPERATION_TIME_HOURS", 0.0);
    }
}
