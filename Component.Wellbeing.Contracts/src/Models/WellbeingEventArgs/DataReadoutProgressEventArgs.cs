/*
 * Carries the current packet number during a readout; the value is fixed in the constructor and
 * delivered through IDataReadoutLifecycle.DataReadoutProgress.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Component.Wellbeing.Contracts.Models.WellbeingEventArgs
{
    [ExcludeFromCodeCoverage]
    public class DataReadoutProgressEventArgs : EventArgs
    {
        public int CurrentPacketNumber { get; }

        public DataReadoutProgressEventArgs(int currentPacketNumber)
        {
            CurrentPacketNumber = currentPacketNumber;
        }
    }
}
