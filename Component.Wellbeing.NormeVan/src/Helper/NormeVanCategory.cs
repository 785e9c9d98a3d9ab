namespace Component.Wellbeing.NormeVan.Helper
{
    /// <summary>
    /// The wellbeing areas: each has a dashboard, an info banner and (but the sync reminder)
    /// a target setting.
    /// </summary>
    public enum NormeVanCategory
    {
        PhysicalActivity,
        SocialActivity,
        HearingActivity,
        StepCounter,
        SyncReminder
    }
}
