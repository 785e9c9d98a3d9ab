/*
 * Event args that carry the reason for a fit packet readout, with three reason strings kept as
 * static readonly fields; the constructor accepts any string, not only these three.
 */
using System;

namespace Component.Wellbeing.Data.DeviceReadout.Models
{
    public class FitPacketReadoutTriggerEventArgs : EventArgs
    {
        public FitPacketReadoutTriggerEventArgs(string readoutReason)
        {
            ReadoutReason = readoutReason;
        }

        public string ReadoutReason { get; }
    }

    public static class FitPacketReadoutTriggerReason
    {
        public static readonly string Timer = "Timer";
        public static readonly string HearingAidConnected = "HearingAidConnected";
        public static readonly string ConfigurationChanged = "ConfigurationChanged";
    }
}
