/*
 * Names the keys of a brand's ToggleFeatures dictionary, which Orion and Vibe map to true or
 * false.
 */
namespace DRALADEX.Branding.Constant
{
    public static class ToggleFeatureConstantKeys
    {
        // Common features
        public const string ClusterPairing = "ClusterPairing";
        public const string RunPairing = "RunPairing";

        // App Specific features
        public const string CeMarking = "CeMarking";
        public const string BluetoothPairing = "BluetoothPairing";
        /// <summary>
        /// From here the keys are static readonly rather than const; const values such as CeMarking
        /// are copied into calling assemblies at compile time, so changing one needs those callers
        /// rebuilt.
        /// </summary>
        public static readonly string VibeLogin = "VibeLogin";
        public static readonly string OrionLogin = "OrionLogin";
        public static readonly string ShowSetupSelectionPage = "ShowSetupSelectionPage";
        public static readonly string SendLogs = "SendLogs";
        public static readonly string IsSoundBalanceEnabled = "IsSoundBalanceEnabled";
        public static readonly string IsRunDevice = "IsRunDevice";
        public static readonly string UserCanDecoupleVolumeSlider = "UserCanDecoupleVolumeSlider";
        public static readonly string DeleteUserAccount = "DeleteUserAccount";
        public static readonly string HandsFree = "HandsFree";
        public static readonly string CallControl = "CallControl";
        public static readonly string UserGuide = "UserGuide";
        public static readonly string DisableEnvSelection = "DisableEnvSelection";
    }
}
