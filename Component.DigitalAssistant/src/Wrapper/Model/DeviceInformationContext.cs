/*
 * Holds device details, mostly as HearingSystemValue so that left and right have separate entries.
 * DeviceType groups the shell type and the super power flag, while AcousticCoupling is a single
 * object that is not split by side.
 */
using Component.DigitalAssistant.Wrapper.Adapter;

namespace Component.DigitalAssistant.Wrapper.Model
{
    public class DeviceInformationContext
    {
        public HearingSystemValue<string> ReceiverType { get; set; }
        public HearingSystemValue<uint> OperationTimeCounter { get; set; }
        public HearingSystemValue<string> FapiRulesetVersion { get; set; }
        public HearingSystemValue<int> BrandId { get; set; }
        public DeviceType DeviceType { get; set; }
        public AcousticCoupling AcousticCoupling { get; set; }
    }

    public class DeviceType
    {
        public HearingSystemValue<string> HiShellType { get; set; }
        public HearingSystemValue<bool> IsSuperPowerHi { get; set; }
    }
}
