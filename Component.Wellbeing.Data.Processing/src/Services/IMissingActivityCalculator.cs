using Component.Wellbeing.Contracts.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Component.Wellbeing.Data.Processing.Services
{
    /// <summary>
    /// Calculates missing time in activity
    /// </summary>
    public interface IMissingActivityCalculator
    {
        /// <summary>
        /// Calculates missing time for activity for the fitbit package data
        /// </summary>
        /// <param name="fitbitPackages">Enumerable of fitbit package data for th month</param>
        /// <returns><see cref="MissingActivity"/> values</returns>
        Task<MissingActivity> CalculateMissingActivity(IEnumerable<FitbitPackage> fitbitPackages);

        /// <summary>
        /// Inserts or Updates the long term activity when the missing activity is negative value.
        /// </summary>
        /// <param name="totalFitbitPackages">enumerable of fitbit package</param>
        /// <returns>Task</returns>
        Task UpsertCatchedUpLongTermActivity(IEnumerable<FitbitPackage> totalFitbitPackages);
    }
}
