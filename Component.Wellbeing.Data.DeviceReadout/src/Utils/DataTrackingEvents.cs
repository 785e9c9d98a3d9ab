/*
 * Holds the data tracking event name for wellbeing readouts.
 */
namespace Component.Wellbeing.Data.DeviceReadout.Utils
{
    internal static class DataTrackingEvents
    {
        internal const string WellbeingReadout = "WellbeingReadout";
    }
}
