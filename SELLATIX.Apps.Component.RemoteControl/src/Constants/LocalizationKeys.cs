/*
 * Resource keys passed to the localization service to fetch display text for titles, messages and
 * buttons in the remote control views.
 */
namespace SELLATIX.Apps.Component.RemoteControl.Constants
{
    // Localization keys
    internal static class LocalizationKeys
    {
        /// <summary>
        /// Message and title of the one-time mask mode info dialog that
        /// VolumeViewModelHelper.ShowMaskModeDialog shows.
        /// </summary>
        public const string MaskModeInfoDialogMessage = "MaskModeInfoDialog_Message";
        public const string MaskModeInfoDialogTitle = "MaskModeInfoDialog_Title";

        /// <summary>
        /// Button label key for the alerts; nameof makes its value "Ok", the same as its
        /// identifier.
        /// </summary>
        public const string Ok = nameof(Ok);

        /// <summary>
        /// Keys for the CrosBiCros and streaming views. Unlike the nameof keys, these values differ
        /// from their identifiers, so renaming a constant leaves the resource lookup unchanged.
        /// </summary>
        public const string CrosTitle = "CrosBiCrosView_CrosTitle";
        public const string VolumeTitle = "CrosBiCrosView_VolumeTitle";
        public const string NotConnectedTitle = "Not_Connected_Title";
        public const string StreamingASHATitle = "Streaming_ASHA_Title";
        public const string ConnectedStreamingTitle = "Connected_Streaming_Title";
        public const string StreamingIOSABLETitle = "Streaming_IOS_ABLE_Title";
        public const string TvBoxTitle = "TV_Box_Title";
        public const string PhoneClipTitle = "PhoneClip_Title";
        public const string FallbackModeStreamingTitle = "Fallback_Mode_Streaming_Title";
        public const string FallbackModeStreamingDescription = "Fallback_Mode_Streaming_Description";
        public const string StreamingIOSABLEDescription = "Streaming_IOS_ABLE_Description";
        public const string StreamingASHADescription = "Streaming_ASHA_Description";
        public const string NoConnectionActiveMessage = "No_Connection_Active_Message";
        public const string NoConnectionActive = "No_Connection_Active";
        public const string StreamingPhonecall = "Streaming_Phone_call";

        /// <summary>
        /// Title and description key pairs, one pair for each of the four modes Music, Active,
        /// Comfort and Relax.
        /// </summary>
        public const string MyModeMusicTitle = "MyMode_Music_Title";
        public const string MyModeMusicDescription = "MyMode_Music_Description";
        public const string MyModeActiveTitle = "MyMode_Active_Title";
        public const string MyModeActiveDescription = "MyMode_Active_Description";
        public const string MyModeComfortTitle = "MyMode_Comfort_Title";
        public const string MyModeComfortDescription = "MyMode_Comfort_Description";
        public const string MyModeRelaxTitle = "MyMode_Relax_Title";
        public const string MyModeRelaxDescription = "MyMode_Relax_Description";

        /// <summary>
        /// Shared title for the alerts shown while streaming is in progress. Each feature has its
        /// own text key below, and ModesBannerViewModelHelper.ShowStreamingOngoingDialog localizes
        /// whichever text key its caller passes.
        /// </summary>
        public const string OngoingStreamingErrorTitle = "OngoingStreaming_Error_Title";
        public const string MaskModeOngoingStreamingErrorText = "MaskMode_OngoingStreaming_Error_Text";
        public const string BabyboomerOngoingStreamingErrorText = "Babyboomer_OngoingStreaming_Error_Text";
        public const string MyModeOngoingStreamingErrorText = "MyMode_OngoingStreaming_Error_Text";
        public const string PanoramaEffectOngoingStreamingErrorText = "PanoramaEffect_OngoingStreaming_Error_Text";
    }
}
