/*
 * Carries a read-only flag telling whether the initial readout is complete, set in the constructor
 * and delivered through IFitDataService's InitialReadoutComplete event.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Component.Wellbeing.Contracts.Models.WellbeingEventArgs
{
    [ExcludeFromCodeCoverage]
    public class InitialReadoutCompleteEventArgs : EventArgs
    {
        public bool IsInitialReadoutComplete { get; }

        public InitialReadoutCompleteEventArgs(bool isInitialReadoutComplete)
        {
            IsInitialReadoutComplete = isInitialReadoutComplete;
        }
    }
}
