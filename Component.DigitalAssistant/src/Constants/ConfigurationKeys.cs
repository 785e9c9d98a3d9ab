namespace Component.DigitalAssistant.Constants
{
    /// <summary>
    /// Keys of the assistant's own settings in the adapter's store.
    /// </summary>
    public static class ConfigurationKeys
    {
        /// <summary>
        /// True while the assistant's first change is the one on the hearing aids, so undoing it
        /// also clears the device's changed flag.
        /// </summary>
        public const string IsDaSettingsChangedForTheFirstTime = "DigitalAssistant_IsDaSettingsChangedForTheFirstTime";
    }
}
