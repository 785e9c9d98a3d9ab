/*
 * AppContextInformation holds the phone and app details, and CapabilitiesContext groups them with
 * FeatureAvailability. The nullable AirplaneModeActive separates unknown from false.
 */
namespace Component.DigitalAssistant.Wrapper.Model
{
    public class AppContextInformation
    {
        public bool? AirplaneModeActive { get; set; }
        public string MobileDevicePlatform { get; set; }
        public string AppVersion { get; set; }
        public string MobileDeviceModel { get; set; }
        public string MobileDeviceOSVersion { get; set; }
    }

    public class CapabilitiesContext
    {
        public AppContextInformation AppContextInformation { get; set; }
        public FeatureAvailability FeatureAvailability { get; set; }
    }
}
