namespace SELLATIX.Apps.Component.RemoteControl.Constants
{
    /// <summary>
    /// Feature toggle identifiers; each value equals the constant's name.
    /// </summary>
    internal static class FeatureToggleKeys
    {
        /// <summary>
        ///    Toggle to assess if the volume slider can be decoupled
        /// </summary>
        internal const string UserCanDecoupleVolumeSlider = nameof(UserCanDecoupleVolumeSlider);

        /// <summary>
        ///  Toggle to assess if sound balance is enabled
        /// </summary>
        internal const string IsSoundBalanceEnabled = nameof(IsSoundBalanceEnabled);
    }
}
