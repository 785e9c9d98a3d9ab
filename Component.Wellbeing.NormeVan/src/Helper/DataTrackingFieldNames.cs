/*
 * Holds the field names that Wellbeing-NormeVan records with its data tracking events. Each value
 * is spelled exactly like its identifier, so changing a value changes the recorded name, while
 * renaming only the identifier does not.
 */
namespace Component.Wellbeing.NormeVan.Helper
{
    /// <summary>
    ///     Used to track Wellbeing-NormeVan events.
    /// </summary>
    internal static class DataTrackingFieldNames
    {
        internal const string NormeVanOvdWarningShown = "NormeVanOvdWarningShown";
        /// <summary>
        /// The two sync reminder names separate the trigger: elapsed days since the previous sync,
        /// or missing operation time hours.
        /// </summary>
        internal const string SyncReminderShownOnElapsedDaysSincePreviousSync =
            "SyncReminderShownOnElapsedDaysSincePreviousSync";
        internal const string SyncReminderShownOnMissingOperationTimeHours =
            "SyncReminderShownOnMissingOperationTimeHours";
        internal const string NormeVanDashboardVisited = "NormeVanDashboardVisited";
        /// <summary>
        /// There is one historic period change name for each of physical activity, social activity,
        /// hearing activity and step counter.
        /// </summary>
        internal const string PhysicalActivityHistoricPeriodChange = "PhysicalActivityHistoricPeriodChange";
        internal const string SocialActivityHistoricPeriodChange = "SocialActivityHistoricPeriodChange";
        internal const string HearingActivityHistoricPeriodChange = "HearingActivityHistoricPeriodChange";
        internal const string StepCounterHistoricPeriodChange = "StepCounterHistoricPeriodChange";
        internal const string NormeVanBluetoothWarningShown = "NormeVanBluetoothWarningShown";
        internal const string NormeVanGuestUserClicksLogInBanner = "NormeVanGuestUserClicksLogInBanner";
        /// <summary>
        /// Target settings names come in pairs, one for a value change and one for a state change,
        /// for physical activity, hearing activity and step counter.
        /// </summary>
        internal const string PhysicalActivityTargetSettingsChanged = "PhysicalActivityTargetSettingsChanged";
        internal const string PhysicalActivityTargetSettingsStateChanged = "PhysicalActivityTargetSettingsStateChanged";
        internal const string HearingActivityTargetSettingsChanged = "HearingActivityTargetSettingsChanged";
        internal const string HearingActivityTargetSettingsStateChanged = "HearingActivityTargetSettingsStateChanged";
        internal const string StepCounterTargetSettingsChanged = "StepCounterTargetSettingsChanged";
        internal const string StepCounterTargetSettingsStateChanged = "StepCounterTargetSettingsStateChanged";
        /// <summary>
        /// Page visit names cover the same four areas as the historic period change names.
        /// </summary>
        internal const string PhysicalActivityPageVisited = "PhysicalActivityPageVisited";
        internal const string HearingActivityPageVisted = "HearingActivityPageVisted";
        internal const string StepCounterPageVisited = "StepCounterPageVisited";
        internal const string SocialActivityPageVisited = "SocialActivityPageVisited";
        internal const string InfoPopupShown = "InfoPopupShown";
    }
}
