/*
 * Holds status flags and the assistant GUID as a string. The nullable bools leave unknown values
 * null.
 */
namespace Component.DigitalAssistant.Wrapper.Model
{
    public class DigitalAssistantStatus
    {
        public bool? DigitalAssistantAvailable { get; set; }
        public string DigitalAssistantGUID { get; set; }
        public bool? DigitalAssistantSettingsChanged { get; set; }
    }
}
