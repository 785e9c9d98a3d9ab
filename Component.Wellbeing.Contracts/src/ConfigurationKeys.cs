using Component.Contracts.Models;
using Component.Wellbeing.Contracts.Models;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Component.Wellbeing.Contracts
{
    [ExcludeFromCodeCoverage]
    public static class ConfigurationKeys
    {
        /// <summary>
        /// Every key built by CreateConfigurationKey is stored under this service name, so changing
        /// it moves all of these settings at once.
        /// </summary>
        private const string ServiceName = "Wellbeing";

        /// <summary>
        /// The key name comes from nameof on each field, so renaming a field changes which stored
        /// value it reads and writes.
        /// </summary>
        private static ConfigurationKey<T> CreateConfigurationKey<T>(string configName)
        {
            // The default is default(T): DateTime.MinValue for dates, 0 for numbers, false for
            // bools and null for LongTermActivity and MissingActivity, so readers must treat these
            // as "not set yet".
            return new ConfigurationKey<T>(ServiceName, configName, default(T));
        }

        /// <summary>
        /// Used to store the date of the latest FIT package received
        /// </summary>
        public static readonly ConfigurationKey<DateTime> LatestFitPackageReceived = CreateConfigurationKey<DateTime>(nameof(LatestFitPackageReceived));

        /// <summary>
        /// Used to keep track of "how many days have elapsed between latest
        /// readout and the next readout"
        /// </summary>
        public static readonly ConfigurationKey<double> ElapsedDaysSincePreviousSync = CreateConfigurationKey<double>(nameof(ElapsedDaysSincePreviousSync));

        /// <summary>
        /// Used to keep track of the missing time between now and latest readout (hours)
        /// </summary>
        public static readonly ConfigurationKey<double> MissedOperationTimeHours = CreateConfigurationKey<double>(nameof(MissedOperationTimeHours));

        /// <summary>
        /// Used to store one of "Hearing Activity", "Social Conversation", "Total Activity" and their correponding accumulated Activity.
        /// </summary>
        public static readonly ConfigurationKey<LongTermActivity> TotalLongTermActivity = CreateConfigurationKey<LongTermActivity>(nameof(TotalLongTermActivity));

        /// <summary>
        /// Used get and set the "Where you are now" from the calculator.
        /// Set from FitDataServiceBase class.
        /// </summary>
        public static readonly ConfigurationKey<LongTermActivity> CatchedUpLongTermActivity = CreateConfigurationKey<LongTermActivity>(nameof(CatchedUpLongTermActivity));

        /// <summary>
        /// Used to store "How much time, how many steps" for Missing Activity calculator.
        /// Used on HomePage.
        /// </summary>
        public static readonly ConfigurationKey<MissingActivity> MissingLongTermActivity = CreateConfigurationKey<MissingActivity>(nameof(MissingLongTermActivity));

        /// <summary>
        /// Used store the date that Estimation was done on.
        /// </summary>
        public static readonly ConfigurationKey<DateTime> PreviousEstimationDate = CreateConfigurationKey<DateTime>(nameof(PreviousEstimationDate));

        /// <summary>
        /// Used to track the Opportunistic Vocal Prompt feature status
        /// </summary>
        public static readonly ConfigurationKey<FeatureStatus> OVPFeatureStatus = CreateConfigurationKey<FeatureStatus>(nameof(OVPFeatureStatus));

        /// <summary>
        /// Used to track the wellbeing data page state
        /// </summary>
        public static readonly ConfigurationKey<bool> IsWellbeingActive = CreateConfigurationKey<bool>(nameof(IsWellbeingActive));

        #region ADB2C
        /// <summary>
        /// Used to keep track of the user sign-in date
        /// </summary>
        public static readonly ConfigurationKey<DateTime> Adb2CUserSignedInDate = new ConfigurationKey<DateTime>("Component.ADB2CAuthorization", nameof(Adb2CUserSignedInDate), default(DateTime));
        #endregion
    }
}
