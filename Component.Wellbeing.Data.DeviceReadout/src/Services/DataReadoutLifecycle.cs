/*
 * Relays readout progress to subscribers. A readout runner calls the three Invoke methods in
 * order: started with a packet total, progress once per packet, then ended. Each method raises its
 * matching event with this instance as sender and does nothing when no handler is attached.
 */
using System;
using Component.Wellbeing.Contracts.Models.WellbeingEventArgs;
using Component.Wellbeing.Contracts.Services;

namespace Component.Wellbeing.Data.DeviceReadout.Services
{
    public class DataReadoutLifecycle : IDataReadoutLifecycle
    {
        public event EventHandler<DataReadoutStartedEventArgs> DataReadoutStarted;
        public event EventHandler<DataReadoutProgressEventArgs> DataReadoutProgress;
        public event EventHandler<DataReadoutEndedEventArgs> DataReadoutEnded;

        public void InvokeDataReadoutStarted(int totalNumberOfPackets) 
        {
            DataReadoutStarted?.Invoke(this, new DataReadoutStartedEventArgs(totalNumberOfPackets));
        }

        public void InvokeDataReadoutProgress(int currentPacketNumber)
        {
            DataReadoutProgress?.Invoke(this, new DataReadoutProgressEventArgs(currentPacketNumber));
        }

        public void InvokeDataReadoutEnded()
        {
            DataReadoutEnded?.Invoke(this, new DataReadoutEndedEventArgs());
        }
    }
}
