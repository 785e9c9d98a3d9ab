/*
 * Supplies route strings for the wellbeing pages: dashboards and popups under the
 * wellbeing.normevan prefix, and data and debug pages under wellbeing.data. Each member is a
 * static getter over an interpolated string with no placeholders, so every call returns the same
 * text. The route text, not the property name, is what navigation receives, so renaming a property
 * leaves the route unchanged while editing a string changes it.
 */
using System.Diagnostics.CodeAnalysis;

namespace Component.Wellbeing.Contracts
{
    [ExcludeFromCodeCoverage]
    public static class NavigationPaths
    {
        #region NormeVan

        public static string MainMenu => $"/wellbeing.normevan/maintabpage";

        public static string PhysicalActivityDashboard => $"/wellbeing.normevan/physicalactivity";

        public static string SocialActivityDashboard => $"/wellbeing.normevan/socialactivity";

        public static string HearingActivityDashboard => $"/wellbeing.normevan/hearingactivity";

        public static string StepCounterDashboard => $"/wellbeing.normevan/stepcounter";

        public static string InfoPopup => $"/wellbeing.normevan/popup";

        public static string DataUpdatePopup => $"/wellbeing.normevan/dataupdatepopup";

        /// <summary>
        /// ErrorPopup's segment is normevanpopup, distinct from InfoPopup's popup, so the two lead
        /// to different routes.
        /// </summary>
        public static string ErrorPopup => $"/wellbeing.normevan/normevanpopup";

        public static string TargetSettingsPopup => $"/wellbeing.normevan/targetsettings";

        public static string DebugMenuView => $"/wellbeing.normevan/debugMenu";

        public static string Onboarding => $"/wellbeing.normevan/onboarding";

        #endregion

        #region Data

        /// <summary>
        /// Data pages use the wellbeing.data prefix, separate from the normevan pages, so they
        /// are grouped apart from the dashboards.
        /// </summary>
        public static string RawDataPage => $"/wellbeing.data/raw-data";

        public static string FitbitPackagePage => $"/wellbeing.data/fitbitPackage";

        public static string SyncReminderDebugPage => $"/wellbeing.data/syncreminderdebugpage";

        public static string LongTermActivityDebugPage => $"/wellbeing.data/longtermactivitydebugpage";

        /// <summary>
        /// The route segment is spelled deviceredoutdebugpage, unlike the property name; any caller
        /// matching on the text must use this exact spelling.
        /// </summary>
        public static string DeviceReadoutDebugPage => $"/wellbeing.data/deviceredoutdebugpage";
        #endregion

        #region GuestMode
        /// <summary>
        /// GuestModePopup and CalorieConfigurationSettingsPage have no leading slash, unlike every
        /// other path in this class.
        /// </summary>
        public static string GuestModePopup => $"wellbeing.normevan/guestmodepopup";
        #endregion

        #region Stats Calculation Settings
        public static string CalorieConfigurationSettingsPage => $"wellbeing.normevan/calorieCalculationSettings";
        #endregion

    }
}
