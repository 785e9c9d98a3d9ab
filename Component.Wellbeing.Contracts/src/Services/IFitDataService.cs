using Component.Wellbeing.Contracts.Models.WellbeingEventArgs;
using System;

namespace Component.Wellbeing.Contracts.Services
{
    /// <summary>
    /// Provides a layer between the service transmitting FIT packages
    /// to the cloud and the host service
    /// </summary>
    public interface IFitDataService
    {
        /// <summary>
        /// Raised with a flag that reports whether the first readout finished.
        /// </summary>
        event EventHandler<InitialReadoutCompleteEventArgs> InitialReadoutComplete;
    }
}
