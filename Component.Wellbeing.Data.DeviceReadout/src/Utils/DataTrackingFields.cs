/*
 * Holds the data tracking field keys for readout times, operation times and reason.
 */
namespace Component.Wellbeing.Data.DeviceReadout.Utils
{
    internal static class DataTrackingFields
    {
        internal const string PreviousOperationTime = "PreviousOperationTime";
        internal const string CurrentOperationTime = "CurrentOperationTime";
        /// <summary>
        /// The constant names say FetchTime, but the keys they hold say ReadoutTime.
        /// </summary>
        internal const string CurrentFetchTime = "CurrentReadoutTime";
        internal const string PreviousFetchTime = "PreviousReadoutTime";
        internal const string ReadoutReason = "ReadoutReason";
    }
}
