namespace SELLATIX.Apps.Component.RemoteControl.Constants
{
    /// <summary>
    /// path constants.
    /// </summary>
    internal static class ViewPathConstants
    {
        /// <summary>
        /// Path of volume view.
        /// </summary>
        internal const string VolumeViewPath = "VolumeView";

        /// <summary>
        /// Path of program listing view.
        /// </summary>
        internal const string ProgramListingViewPath = "SELLATIX.Apps.Component.RemoteControl/view/programlistingview";

        /// <summary>
        /// Path of tinnitus view.
        /// </summary>
        internal const string TinnitusViewPath = "TinnitusVolumeView";

        /// <summary>
        /// Path of Sound balance view.
        /// </summary>
        internal const string SoundBalanceViewPath = nameof(SoundBalanceViewPath);

        /// <summary>
        /// Path of streaming view
        /// </summary>
        internal const string StreamingViewPath = "StreamingView";

        /// <summary>
        /// Path of Directional hearing view
        /// </summary>
        internal const string DirectionalHearingViewPath = "DirectionalHearingView";

        /// <summary>
        /// Path of crosbicros View
        /// </summary>
        internal const string CrosBiCrosViewPath = "CrosBiCrosView";

        /// <summary>
        /// Path of mymode View
        /// </summary>
        internal const string MyModeListViewPath = "MyModeListView";
    }
}
