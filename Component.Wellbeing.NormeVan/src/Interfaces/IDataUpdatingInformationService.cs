/*
 * Contract for showing update information, reading the latest sync as text and checking for a
 * running readout, with events for update and last-sync changes.
 */
using System;
using System.Threading.Tasks;
using Component.Wellbeing.NormeVan.Models;

namespace Component.Wellbeing.NormeVan.Interfaces
{
    public interface IDataUpdatingInformationService
    {
        Task ShowDataUpdateInformationPopup();

        Task<string> GetLatestSyncValue();

        bool IsDataReadoutInProgress();

        event EventHandler<DataUpdateChangedEventArgs> DataUpdateChanged;
        
        event EventHandler<LastSyncChangedEventArgs> LastSyncChanged;
    }
}
