/*
 * Wraps a single HiSettingsContext, the only data this type carries.
 */
namespace Component.DigitalAssistant.Wrapper.Model
{
    public class UndoHearingAidSettings
    {
        public HiSettingsContext HiSettingsContext { get; set; }
    }
}
