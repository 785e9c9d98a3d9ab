/*
 * Field names that tracked events use as keys next to their values. Each constant is built with
 * nameof, so its string is exactly its identifier, and renaming a constant also renames the field
 * in recorded data.
 */
namespace SELLATIX.Apps.Component.RemoteControl.Constants
{
    internal static class DataTrackingFieldNames
    {
        /// <summary>
        /// VolumeViewModelHelper.TrackingEventData expects names like this as its eventName
        /// argument, which becomes the field key of the event.
        /// </summary>
        public const string MaskModeEnabled = nameof(MaskModeEnabled);
        public const string SoundBoost = nameof(SoundBoost);
        public const string SoundRelax = nameof(SoundRelax);
        public const string SoundAmbient = nameof(SoundAmbient);
        public const string VolumeChangeValue = nameof(VolumeChangeValue);
        public const string VolumeChangeValueLeft = nameof(VolumeChangeValueLeft);
        public const string VolumeChangeValueRight = nameof(VolumeChangeValueRight);
        public const string VolumeDecoupleAction = nameof(VolumeDecoupleAction);
        public const string SpatialDirection = nameof(SpatialDirection);
        public const string SpatialSpan = nameof(SpatialSpan);
        public const string SoundBalanceChange = nameof(SoundBalanceChange);
        public const string TinnitusVolumeChange = nameof(TinnitusVolumeChange);
        public const string TinnitusVolumeChangeLeft = nameof(TinnitusVolumeChangeLeft);
        public const string TinnitusVolumeChangeRight = nameof(TinnitusVolumeChangeRight);
        public const string StreamingVolumeChange = nameof(StreamingVolumeChange);
        public const string TVStreaming = nameof(TVStreaming);
        public const string NumberOfProgramNamesModified = nameof(NumberOfProgramNamesModified);
        public const string ProgramNamesEditMode = nameof(ProgramNamesEditMode);
        public const string ProgramSwitch = nameof(ProgramSwitch);
        /// <summary>
        /// ModesBannerViewModelHelper.TrackMyModeSelection adds this field under the MyMode event
        /// with the value "True".
        /// </summary>
        public const string MyModeSelected = nameof(MyModeSelected);
        public const string MyModeOption = nameof(MyModeOption);
    }
}
