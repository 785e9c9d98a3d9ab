using System.Diagnostics.CodeAnalysis;
using Component.Contracts.Models;
using Component.Wellbeing.NormeVan.Helper;
using Component.Wellbeing.NormeVan.Models;

namespace Component.Wellbeing.NormeVan
{
    /// <summary>
    /// Configuration keys for the NormeVan component.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class ConfigurationKeys
    {
        /// <summary>
        /// Service Name
        /// </summary>
        public static readonly string ServiceName = "WellbeingData";
        /// <summary>
        /// Adb2c Service
        /// </summary>
        public static readonly string Adb2cServiceName = "Component.ADB2CAuthorization";
        /// <summary>
        /// UseMockWellbeingData key
        /// </summary>
        public static readonly ConfigurationKey<bool> UseMockWellbeingData = CreateConfigurationKey("UseWellbeingMockData", false);
        /// <summary>
        /// ShowSyncReminderBanner key
        /// </summary>
        public static readonly ConfigurationKey<bool> ShowSyncReminderBanner = CreateConfigurationKey("SHOW_SYNC_REMINDER_INFO_BANNER", false);
        /// <summary>
        /// PopupShownForMissedOperationTimeHours key
        /// </summary>
        public static readonly ConfigurationKey<double> PopupShownForMissedOperationTimeHours = CreateConfigurationKey("POPUP_SHOWN_FOR_MISSED_OPERATION_TIME_HOURS", 0.0);
        /// <summary>
        /// ShowPhysicalActivityBanner key
        /// </summary>
        public static readonly ConfigurationKey<bool> ShowPhysicalActivityBanner = CreateConfigurationKey("SHOW_PHYSICAL_ACTIVITY_BENEFIT_INFO_BANNER", true);
        /// <summary>
        /// ShowSocialActivityBanner key
        /// </summary>
        public static readonly ConfigurationKey<bool> ShowSocialActivityBanner = CreateConfigurationKey("SHOW_SOCIAL_ACTIVITY_BENEFIT_INFO_BANNER", true);
        /// <summary>
        /// ShowHearingActivityBanner key
        /// </summary>
        public static readonly ConfigurationKey<bool> ShowHearingActivityBanner = CreateConfigurationKey("SHOW_HEARING_ACTIVITY_BENEFIT_INFO_BANNER", true);
        /// <summary>
        /// Physical Activity Target Settings
        /// </summary>
        public static readonly ConfigurationKey<System.TimeSpan> PhysicalActivityTargetSettings = CreateConfigurationKey("PhysicalActivityTargetSettings", System.TimeSpan.FromMinutes(30));
        /// <summary>
        /// Physical Activity Target Settings Enabled
        /// </summary>
        public static readonly ConfigurationKey<bool> PhysicalActivityTargetSettingsEnabled = CreateConfigurationKey("PhysicalActivityTargetSettingsEnabled", true);
        /// <summary>
        /// Hearing Activity Target Settings
        /// </summary>
        public static readonly ConfigurationKey<System.TimeSpan> HearingActivityTargetSettings = CreateConfigurationKey("HearingActivityTargetSettings", System.TimeSpan.FromHours(9));
        /// <summary>
        /// Hearing Activity Target Settings Enabled
        /// </summary>
        public static readonly ConfigurationKey<bool> HearingActivityTargetSettingsEnabled = CreateConfigurationKey("HearingActivityTargetSettingsEnabled", true);
        /// <summary>
        /// StepCounter Target Settings
        /// </summary>
        public static readonly ConfigurationKey<int> StepCounterTargetSettings = CreateConfigurationKey("StepCounterTargetSettings", 5000);
        /// <summary>
        /// StepCounter Target Settings Enabled
        /// </summary>
        public static readonly ConfigurationKey<bool> StepCounterTargetSettingsEnabled = CreateConfigurationKey("StepCounterTargetSettingsEnabled", true);
        /// <summary>
        /// StepCounter Enabled
        /// </summary>
        public static readonly ConfigurationKey<bool> StepCounterFeatureEnabled = CreateConfigurationKey("StepCounterFeatureEnabled", false);
        /// <summary>
        /// Claim User ID
        /// </summary>
        public static readonly ConfigurationKey<string> ClaimUserId = new ConfigurationKey<string>(Adb2cServiceName, "ClaimUserId", null);
        /// <summary>
        /// MeasurementUnit Metric
        /// </summary>
        public static readonly ConfigurationKey<MeasurementUnit> MeasurementUnit = CreateConfigurationKey("MeasurementUnit", Helper.MeasurementUnit.Kilometer);

        /// <summary>
        /// Tracks the last dismissal of the Sync Reminder banner alert.
        /// </summary>
        public static readonly ConfigurationKey<System.DateTime> LastSyncReminderDismissal = CreateConfigurationKey("LastSyncReminderDismissal", default(System.DateTime));
        /// <summary>
        /// Tracks user input for Weight for one size fits all setting across both KG and LB
        /// </summary>
        public static readonly ConfigurationKey<MetricAndImperialWeight> UserWeight = CreateConfigurationKey("UserWeight", (MetricAndImperialWeight)null);
        /// <summary>
        /// Tracks user input for Height for one size fits all setting across both CM and FT/IN
        /// </summary>
        public static readonly ConfigurationKey<MetricAndImperialHeight> UserHeight = CreateConfigurationKey("UserHeight", (MetricAndImperialHeight)null);

        /// <summary>
        /// Builds a key bound to ServiceName, so every key made here shares the "WellbeingData"
        /// service. ClaimUserId does not go through this helper because it belongs to the
        /// Adb2cServiceName service instead. The default value is returned whenever no stored value
        /// exists. Some defaults are empty values: UserWeight and UserHeight default to null, and
        /// LastSyncReminderDismissal defaults to DateTime.MinValue. Callers must handle those.
        /// Static field initialisers run in the order they are written, and this helper reads
        /// ServiceName. ServiceName is declared above every key that calls the helper, so it is
        /// already set when those keys are created. If it were moved below them, those keys would
        /// be created with a null service name.
        /// </summary>
        private static ConfigurationKey<T> CreateConfigurationKey<T>(string configName, T defaultValue)
        {
            // The service name is read at the moment each key is created, and the result is stored
            // in a static readonly field. Changing ServiceName later therefore never updates keys
            // that already exist.
            return new ConfigurationKey<T>(ServiceName, configName, defaultValue);
        }
    }
}
