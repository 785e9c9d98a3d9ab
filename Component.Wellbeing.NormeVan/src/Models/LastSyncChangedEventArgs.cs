/*
 * Event data carrying the latest sync text, raised on each tick of the data updating service's
 * timer.
 */
using System;

namespace Component.Wellbeing.NormeVan.Models
{
    public class LastSyncChangedEventArgs : EventArgs
    {
        public string LastSync { get; set; }

        public LastSyncChangedEventArgs(string lastSync)
        {
            LastSync = lastSync;
        }
    }
}
