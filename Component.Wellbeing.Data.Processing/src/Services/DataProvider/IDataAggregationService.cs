using Component.Wellbeing.Data.Processing.Models;
using System;
using System.Threading.Tasks;

namespace Component.Wellbeing.Data.Processing.Services.DataProvider
{
    public interface IDataAggregationService
    {
        /// <summary>
        /// Aggregates the fitbit data in batches of 30 minutes
        /// </summary>
        /// <param name="endDateTimeUtc">End date to aggregate for</param>
        /// <returns>ActivityTrackingData</returns>
        Task<ActivityTrackingData> AggregateFitbitPackages(DateTime endDateTimeUtc = default(DateTime));
    }
}
