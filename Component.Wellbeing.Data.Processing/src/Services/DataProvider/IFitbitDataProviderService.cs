using Component.Wellbeing.Data.Processing.Models;
using System.Threading.Tasks;

namespace Component.Wellbeing.Data.Processing.Services.DataProvider
{
    public interface IFitbitDataProviderService
    {
        /// <summary>
        /// Subscribes to the NewFitbitPackageReceived event from fitbit package repository
        /// </summary>
        void StartProvidingData();

        /// <summary>
        /// sends attached activity tracking data to the backend.
        /// </summary>
        /// <param name="activityTrackingData">activityTrackingData</param>
        /// <returns>bool</returns>
        Task<bool> SendActivityTrackingData(ActivityTrackingData activityTrackingData);
    }
}
