/*
 * Event names for data tracking. Each value is built with nameof, so it equals its identifier, and
 * renaming a constant changes the recorded name.
 */
namespace SELLATIX.Apps.Component.RemoteControl.Constants
{
    internal static class DataTrackingEvents
    {
        public const string AppSetup = nameof(AppSetup);
        public const string RCChange = nameof(RCChange);
        public const string BabyBoomer = nameof(BabyBoomer);
        public const string MyMode = nameof(MyMode);
    }
}
