/*
 * Groups the capability, acoustic, personal, settings, status and device information contexts into
 * one object. Each part is a settable reference that may be null.
 */
namespace Component.DigitalAssistant.Wrapper.Model
{
    public class ContextInformation
    {
        public CapabilitiesContext CapabilitiesContext { get; set; }
        public AcousticalContextCurrent AcousticalContextCurrent { get; set; }

        public PersonalContext PersonalContext { get; set; }

        public HiSettingsContext HiSettingsContext { get; set; }

        public HiStatus HiStatus { get; set; }

        public DeviceInformationContext DeviceInformationContext { get; set; }
    }
}
