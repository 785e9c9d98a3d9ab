/*
 * Pairs each readout event with an Invoke method that raises it. Code reporting a readout calls
 * the Invoke methods, and listeners subscribe to the events: start with the packet total, progress
 * per packet number, then end.
 */
using Component.Wellbeing.Contracts.Models.WellbeingEventArgs;
using System;

namespace Component.Wellbeing.Contracts.Services
{
    public interface IDataReadoutLifecycle
    {
        event EventHandler<DataReadoutStartedEventArgs> DataReadoutStarted;

        event EventHandler<DataReadoutProgressEventArgs> DataReadoutProgress;

        event EventHandler<DataReadoutEndedEventArgs> DataReadoutEnded;

        void InvokeDataReadoutStarted(int totalNumberOfPackets);

        void InvokeDataReadoutProgress(int currentPacketNumber);

        void InvokeDataReadoutEnded();
    }
}
