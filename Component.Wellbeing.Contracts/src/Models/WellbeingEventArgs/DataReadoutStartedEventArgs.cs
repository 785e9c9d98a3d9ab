/*
 * Carries the total packet count when a readout starts; the value is fixed in the constructor and
 * delivered through IDataReadoutLifecycle.DataReadoutStarted.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Component.Wellbeing.Contracts.Models.WellbeingEventArgs
{
    [ExcludeFromCodeCoverage]
    public class DataReadoutStartedEventArgs : EventArgs
    {
        public int TotalNumberOfPackets { get; }

        public DataReadoutStartedEventArgs(int totalNumberOfPackets)
        {
            TotalNumberOfPackets = totalNumberOfPackets;
        }
    }
}
