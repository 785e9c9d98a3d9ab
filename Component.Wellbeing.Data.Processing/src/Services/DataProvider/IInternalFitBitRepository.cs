using System;
using System.Threading.Tasks;
using Component.Wellbeing.Contracts.Models;

namespace Component.Wellbeing.Data.Processing.Services.DataProvider
{
    public interface IInternalFitBitRepository
    {
        /// <summary>
        /// Retrieves the last fitbit package.
        /// </summary>
        /// <returns>List of fitbit packages</returns>
        Task<FitbitPackage> GetLastPackage(TimeZoneInfo timeZoneInfo);
    }
}
