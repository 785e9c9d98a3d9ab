/*
 * Declares the event raised to request fit packet polling, which carries the readout reason.
 */
using System;
using Component.Wellbeing.Data.DeviceReadout.Models;

namespace Component.Wellbeing.Data.DeviceReadout.Services
{
    public interface IFitPacketReadoutTrigger
    {
        event EventHandler<FitPacketReadoutTriggerEventArgs> PollFitPackets;
    }
}
