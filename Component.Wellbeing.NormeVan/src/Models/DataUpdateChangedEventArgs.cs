/*
 * Event data carrying the data updating status text, either the localized updating label or a
 * humanized sync time.
 */
using System;

namespace Component.Wellbeing.NormeVan.Models
{
    public class DataUpdateChangedEventArgs : EventArgs
    {
        public string DataUpdatingLabelValue { get; set; }

        public DataUpdateChangedEventArgs(string dataUpdatingLabelValue)
        {
            DataUpdatingLabelValue = dataUpdatingLabelValue;
        }
    }
}
