/*
 * Exposes an asynchronous RefreshData call and a NewDataReceived event that carries WellbeingData.
 */
using Component.Wellbeing.Contracts.Models.WellbeingEventArgs;
using System;
using System.Threading.Tasks;

namespace Component.Wellbeing.Contracts.Services
{
    public interface IWellbeingDataService
    {
        event EventHandler<NewDataReceivedEventArgs> NewDataReceived;

        Task RefreshData();
    }
}
