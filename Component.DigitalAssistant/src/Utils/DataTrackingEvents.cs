/*
 * nameof makes DigitalAssistant equal "DigitalAssistant", so renaming the field also changes the
 * value.
 */
namespace Component.DigitalAssistant.Utils
{
    public static class DataTrackingEvents
    {
        public const string DigitalAssistant = nameof(DataTrackingEvents.DigitalAssistant);
    }
}
