/*
 * Lists the info popups that can be shown, with implicit values 0 to 8 in declared order.
 */
namespace Component.Wellbeing.NormeVan.Helper
{
    public enum InfoPopupType
    {
        MovementInfo,
        SocialActivityInfo,
        HearingActivityInfo,
        StepCounterInfo,
        AverageDataInfo,
        DistanceWalkedInfo,
        CaloriesBurnedInfo,
        ModerateActivity,
        FastActivity
    }
}
