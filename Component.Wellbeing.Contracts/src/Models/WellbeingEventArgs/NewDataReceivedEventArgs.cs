/*
 * Wraps a WellbeingData instance for IWellbeingDataService's NewDataReceived event; the reference
 * is set once in the constructor and exposed read-only.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Component.Wellbeing.Contracts.Models.WellbeingEventArgs
{
    [ExcludeFromCodeCoverage]
    public class NewDataReceivedEventArgs : EventArgs
    {
        public WellbeingData WellbeingData { get; }

        public NewDataReceivedEventArgs(WellbeingData wellbeingData)
        {
            this.WellbeingData = wellbeingData;
        }
    }
}
