/*
 * Collects the string keys for Wellbeing-NormeVan texts: social levels, tile and menu titles,
 * target setting labels, update status, short time formats, relative time phrases, and info popup
 * titles and contents. The class is public but every member is internal, so code outside this
 * assembly sees the type and none of its keys. Lookups go by each value, not by the field name, so
 * a value must stay spelled as the key it names.
 */
namespace Component.Wellbeing.NormeVan.Helper
{
    public static class LocalizationConstants
    {
        /// <summary>
        /// Four social level keys, ordered from low to very high.
        /// </summary>
        internal const string WellbeingNormeVanSocialLowLevel = "WellbeingNormeVan_Social_Low_Level";
        internal const string WellbeingNormeVanSocialMediumLevel = "WellbeingNormeVan_Social_Medium_Level";
        internal const string WellbeingNormeVanSocialHighLevel = "WellbeingNormeVan_Social_High_Level";
        internal const string WellbeingNormeVanSocialVeryHighLevel = "WellbeingNormeVan_Social_VeryHigh_Level";
        internal const string WellbeingActiveHearingTileTitle = "WellbeingNormeVan_Hearing_Title";
        internal const string WellbeingActiveMovementTileTitle = "WellbeingNormeVan_Menu_Movement_Title";
        /// <summary>
        /// This key is the same string as WellbeingMovementInfoPopupTitle, so one text serves both
        /// the moderate movement tile and the movement info popup.
        /// </summary>
        internal const string WellbeingActiveModerateMovementTileTitle = "WellbeingNormeVan_Movement_Moderate_Title";
        internal const string WellbeingActiveSocialTileTitle = "WellbeingNormeVan_Social_Title";
        internal const string WellbeingActiveStepCounterTileTitle = "WellbeingNormeVan_StepCounter_Title";
        internal const string WellbeingActivePhysicalActivityTargetSettingLabel = "WellbeingNormeVan_TargetSettings_Activity";
        /// <summary>
        /// The hearing target setting label reuses the hearing graph legend title key rather than a
        /// TargetSettings key.
        /// </summary>
        internal const string WellbeingActiveHearingActivityTargetSettingLabel = "WellbeingNormeVan_Hearing_Graph_Legend_Title";
        internal const string WellbeingActiveTargetSettingEditTargetLabel = "WellbeingNormeVan_TargetSettings_EditTargetLabel";
        internal const string WellbeingActiveTargetSettingSetTargetLabel = "WellbeingNormeVan_TargetSettings_SetTargetLabel";
        /// <summary>
        /// Uses the shorter Wellbeing_ prefix, as do the relative time keys below.
        /// </summary>
        internal const string WellbeingUpdated = "Wellbeing_Updated";
        internal const string WellbeingNormeVanActivityTileAchieved = "WellbeingNormeVan_ActivityTile_Achieved";
        internal const string WellbeingNormeVanActivityTileGoalAchieved = "WellbeingNormeVan_ActivityTile_GoalAchieved";
        /// <summary>
        /// Key for a tile whose activity goal has not been set.
        /// </summary>
        internal const string WellbeingNormeVanActivityGoalNotSet = "WellbeingNormeVan_ActivityTile_Goal_Not_Set";
        internal const string WellbeingNormeVanTargetSettingsHours = "WellbeingNormeVan_TargetSettings_Hours";
        internal const string WellbeingNormeVanMenuStepCounterTitle = "WellbeingNormeVan_Menu_StepCounter_Title";
        internal const string WellbeingNormeVanUpdating = "WellbeingNormeVan_Updating";
        /// <summary>
        /// Short unit labels for hours and minutes in compact time text.
        /// </summary>
        internal const string WellbeingNormeVanTimeFormatShortHours = "WellbeingNormeVan_TimeFormatShort_Hours";
        internal const string WellbeingNormeVanTimeFormatShortMinutes = "WellbeingNormeVan_TimeFormatShort_Minutes";
        /// <summary>
        /// Relative time keys: one for just now, then a singular key and an X-count key for each
        /// unit from minute to year, making six pairs.
        /// </summary>
        internal const string WellbeingJustNow = "Wellbeing_Just_Now";
        internal const string WellbeingOneMinuteAgo = "Wellbeing_One_Minute_Ago";
        internal const string WellbeingXMinutesAgo = "Wellbeing_X_Minutes_Ago";
        internal const string WellbeingOneHourAgo = "Wellbeing_One_Hour_Ago";
        internal const string WellbeingXHoursAgo = "Wellbeing_X_Hours_Ago";
        internal const string WellbeingOneDayAgo = "Wellbeing_One_Day_Ago";
        internal const string WellbeingXDaysAgo = "Wellbeing_X_Days_Ago";
        internal const string WellbeingOneWeekAgo = "Wellbeing_One_Week_Ago";
        internal const string WellbeingXWeeksAgo = "Wellbeing_X_Weeks_Ago";
        internal const string WellbeingOneMonthAgo = "Wellbeing_One_Month_Ago";
        internal const string WellbeingXMonthsAgo = "Wellbeing_X_Months_Ago";
        internal const string WellbeingOneYearAgo = "Wellbeing_One_Year_Ago";
        internal const string WellbeingXYearsAgo = "Wellbeing_X_Years_Ago";
        /// <summary>
        /// Info popup keys pair a title with content; calories burned is the only popup with two
        /// content keys.
        /// </summary>
        internal const string WellbeingCaloriesBurnedInfoPopupTitle = "WellbeingNormeVan_Calories_Burned_Info_Title";
        internal const string WellbeingCaloriesBurnedInfoPopupContent1 = "WellbeingNormeVan_Calories_Burned_Info_Content1";
        internal const string WellbeingCaloriesBurnedInfoPopupContent2 = "WellbeingNormeVan_Calories_Burned_Info_Content2";
        internal const string WellbeingDistanceWalkedInfoPopupTitle = "WellbeingNormeVan_Distance_Walked_Info_Title";
        internal const string WellbeingDistanceWalkedInfoPopupContent = "WellbeingNormeVan_Distance_Walked_Info_Content";
        /// <summary>
        /// Same string as WellbeingActiveModerateMovementTileTitle.
        /// </summary>
        internal const string WellbeingMovementInfoPopupTitle = "WellbeingNormeVan_Movement_Moderate_Title";
        /// <summary>
        /// Popup contents use the Wellbeing_ prefix without NormeVan, unlike their titles.
        /// </summary>
        internal const string WellbeingMovementInfoPopupContent = "Wellbeing_Movement_General_Info";
        internal const string WellbeingStepsInfoPopupTitle = "WellbeingNormeVan_Steps_Info_Title";
        internal const string WellbeingStepsInfoPopupContent = "WellbeingNormeVan_Steps_Info_Content";
        internal const string WellbeingSocialInfoPopupTitle = "WellbeingNormeVan_Social_Info_Title";
        internal const string WellbeingSocialInfoPopupContent = "WellbeingNormeVan_Social_Info_Content";
        internal const string WellbeingHearingInfoPopupTitle = "WellbeingNormeVan_Hearing_Info_Title";
        internal const string WellbeingHearingInfoPopupContent = "WellbeingNormeVan_Hearing_Info_Content";
        internal const string WellbeingAverageDataInfoPopupTitle = "WellbeingNormeVan_Average_Data_Info_Title";
        internal const string WellbeingAverageDataInfoPopupContent = "WellbeingNormeVan_Average_Data_Info_Content";
        /// <summary>
        /// The moderate and fast activity popup titles use Activity Tile Title keys, which are
        /// separate from the moderate movement title key.
        /// </summary>
        internal const string WellbeingModerateActivityInfoPopupTitle = "WellbeingNormeVan_Activity_Moderate_Tile_Title";
        internal const string WellbeingModerateActivityInfoPopupContent = "Wellbeing_Movement_Moderate_Info";
        internal const string WellbeingFastActivityInfoPopupTitle = "WellbeingNormeVan_Activity_Fast_Tile_Title";
        internal const string WellbeingFastActivityInfoPopupContent = "Wellbeing_Movement_Fast_Info";
    }
}
