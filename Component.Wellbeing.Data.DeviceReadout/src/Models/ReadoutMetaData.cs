/*
 * Holds the timing and reason of one readout: the fetch start times and operation timer values of
 * the current and previous readouts, plus the trigger reason.
 */
using System;

namespace Component.Wellbeing.Data.DeviceReadout.Models
{
    public class ReadoutMetaData
    {
        public DateTime CurrentFetchTimeStart { get; set; }
        public DateTime PreviousFetchTimeStart { get; set; }
        public int CurrentOperationTime { get; set; }
        public int PreviousOperationTime { get; set; }
        public string ReadoutReason { get; set; }
    }
}
