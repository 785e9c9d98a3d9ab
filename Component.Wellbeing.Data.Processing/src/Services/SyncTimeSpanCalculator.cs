using Component.Contracts;
using System;
using System.Linq;
using System.Threading.Tasks;
using Component.Wellbeing.Contracts.Services;

namespace Component.Wellbeing.Data.Processing.Services
{
    /// <inheritdoc />
    public class SyncTimeSpanCalculator : ISyncTimeSpanCalculator
    {
        private readonly IFitbitPackageRepository _fitbitPackageRepository;
        private readonly IDateTimeProvider _dateTimeProvider;

        public SyncTimeSpanCalculator(IFitbitPackageRepository fitbitPackageRepository, IDateTimeProvider dateTimeProvider)
        {
            _fitbitPackageRepository = fitbitPackageRepository;
            _dateTimeProvider = dateTimeProvider;
        }

        /// <inheritdoc />
        public async Task<TimeSpan> CalculateLongestSyncTimeSpan(DateTime fromDate)
        {
            // Packages are fetched in UTC from fromDate on, and a null result is treated as an
            // empty one.
            var availableFitbitPackages = (await _fitbitPackageRepository.GetAll(TimeZoneInfo.Utc, fromDate))?.ToList();
            
            var noFitbitPackages = availableFitbitPackages == null || !availableFitbitPackages.Any();
            if (noFitbitPackages && fromDate == default)
            {
                // With no packages and no start date there is no interval to measure, and
                // TimeSpan.MinValue marks that case.
                return TimeSpan.MinValue;
            }

            // Under this condition there are no packets and fromDate is available, which means that sync must have happen
            if (noFitbitPackages)
            {
                // Without packages, the whole time since fromDate counts as one gap.
                return _dateTimeProvider.UtcNow - fromDate; ;
            }

            // All sync timestamps, from oldest to latest.
            var syncTimeStamps = availableFitbitPackages
                .Select(x => x.FetchTime)
                .Distinct()
                .OrderBy(x => x)
                .ToList();

            // this accounts for the interval between fromDate and the first packet.
            if (fromDate != default)
            {
                // Inserting fromDate at the front and adding now at the end guarantee at least two
                // timestamps, so the zip yields a gap.
                syncTimeStamps.Insert(0, fromDate);
            }

            // this accounts for the interval between the latest packets and now, in UTC like the
            // fetch times and fromDate.
            syncTimeStamps.Add(_dateTimeProvider.UtcNow);
            
            // Search for the longest interval between 2 consecutive timestamps.
            return syncTimeStamps
                .Zip(syncTimeStamps.Skip(1), (earlier, later) => later - earlier)
                .OrderByDescending(c => c)
                .FirstOrDefault();
        }
    }
}
