using System;
using System.Collections.Generic;
using Component.Wellbeing.Contracts.Models;
using Component.Wellbeing.Data.Processing.Models;

namespace Component.Wellbeing.Data.Processing.Services
{
    /// <summary>
    /// Calculates Social Scores
    /// </summary>
    public interface ISocialScoresCalculator
    {
        /// <summary>
        /// Calculates Social Scores by Days
        /// </summary>
        /// <param name="fitbitPackages">Enumerable of fitbit packages</param>
        /// <returns>List of Social activity group by date</returns>
        IDictionary<DateTime, IList<SocialActivity>> CalculateByDays(IEnumerable<FitbitPackage> fitbitPackages);
    }
}
