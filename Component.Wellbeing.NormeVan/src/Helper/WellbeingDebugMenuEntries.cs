namespace Component.Wellbeing.NormeVan.Helper
{
    /// <summary>
    /// Enum for the debug menu entries
    /// </summary>
    public enum WellbeingDebugMenuEntries
    {
        /// <summary>
        /// Entries of the debug menu; each value selects a debug page or action.
        /// </summary>
        WellbeingDebugPage,
        DeviceReadoutDebugPage,
        SyncReminderDebugPage,
        ChangeBrand,
        SimulateDataReadout,
        WellbeingFeatureToggle
    }
}
