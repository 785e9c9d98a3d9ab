/*
 * Holds feature availability and enabled flags, nullable so that a flag that was not read stays
 * null. Only MicMode is given per side, as strings.
 */
using Component.DigitalAssistant.Wrapper.Adapter;

namespace Component.DigitalAssistant.Wrapper.Model
{
    public class FeatureAvailability
    {
        public bool? NaturalFocusAvailable { get; set; }
        public bool? CBFSEnabled { get; set; }
        public HearingSystemValue<string> MicMode { get; set; }
        public bool? OVDEnabled { get; set; }
        public bool? OVDTrained { get; set; }
        public bool? SBSSEnable { get; set; }

        public bool? NELEAvailable { get; set; }
    }
}
