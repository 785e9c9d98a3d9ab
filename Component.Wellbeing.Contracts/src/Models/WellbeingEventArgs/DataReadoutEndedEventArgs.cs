/*
 * Signals that a readout has finished and carries no data beyond EventArgs.
 */
using System;

namespace Component.Wellbeing.Contracts.Models.WellbeingEventArgs
{
    public class DataReadoutEndedEventArgs : EventArgs
    {
        public DataReadoutEndedEventArgs()
        {

        }    
    }
}
