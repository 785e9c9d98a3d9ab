using System;
using System.Threading.Tasks;

namespace Component.Wellbeing.Contracts.Services
{
    public interface ISyncTimeSpanCalculator
    {
        /// <summary>
        /// Calculates the longest time-span not yet synced, given the supplied starting point.
        /// </summary>
        Task<TimeSpan> CalculateLongestSyncTimeSpan(DateTime fromDate);
    }
}
