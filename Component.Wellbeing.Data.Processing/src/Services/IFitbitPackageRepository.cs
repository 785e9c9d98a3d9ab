using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Component.Wellbeing.Contracts.Models;

namespace Component.Wellbeing.Data.Processing.Services
{
    /// <summary>
    /// Repository for reading and updating fitbit packages
    /// </summary>
    public interface IFitbitPackageRepository
    {
        /// <summary>
        /// Raised event to notify that fitbit package got saved successfully
        /// </summary>
        event EventHandler NewFitbitPackageReceived;

        /// <summary>
        /// Stores the fitbit packages
        /// </summary>
        /// <param name="fitbitPackages">fitbit packages to store</param>
        /// <returns>Awaitable</returns>
        Task SaveAll(IEnumerable<FitbitPackage> fitbitPackages);

        /// <summary>
        /// Gets all fitbit packages, to return the fitbit package local time estimated timestamp max
        /// should be taken into consideration to overcome the purging of the data
        /// </summary>
        /// <param name="deviceTimeZone">To get the time zone of the phone</param>
        /// <param name="fromDateTime">From date-time to filter out the records</param>
        /// <returns>enumerable of fitbit package</returns>
        Task<IEnumerable<FitbitPackage>> GetAll(TimeZoneInfo deviceTimeZone, DateTime? fromDateTime);
    }
}
