/*
 * Builds the wellbeing summary from stored Fitbit packages. The repository is read in the local
 * time zone, and the resulting list feeds calculators that produce today's actual activities and
 * bucketed historic activities. CalculateWellbeingData loads the packages once and hands the same
 * list to both calculations, while ActualActivities and HistoricActivities each do their own load.
 * Every calculator also receives the date provider, from which it measures its periods.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Wellbeing.Contracts.Models;

namespace Component.Wellbeing.Data.Processing.Services
{
    public class ActivityCalculator : IActivityCalculator
    {
        private readonly IFitbitPackageRepository _fitbitPackageRepository;
        private readonly IDateTimeProvider _dateTimeProvider;


        public ActivityCalculator(IFitbitPackageRepository fitbitPackageRepository, IDateTimeProvider dateTimeProvider)
        {
            _fitbitPackageRepository = fitbitPackageRepository;
            _dateTimeProvider = dateTimeProvider;
        }

        /// <summary>
        /// Returns both halves built from one repository read, so the actual and historic figures
        /// come from the same package snapshot.
        /// </summary>
        public async Task<WellbeingData> CalculateWellbeingData()
        {
            var fitbitPackages = await GetFitbitPackages();

            var actualActivities = CalculateActualActivities(fitbitPackages);
            var historicActivities = CalculateHistoricActivities(fitbitPackages);

            return new WellbeingData(actualActivities, historicActivities);
        }

        /// <summary>
        /// Loads packages on its own, so calling this and HistoricActivities separately reads the
        /// repository twice.
        /// </summary>
        internal async Task<IEnumerable<ActualActivity>> ActualActivities()
        {
            var fitbitPackages = await GetFitbitPackages();

            return CalculateActualActivities(fitbitPackages);
        }

        internal async Task<IEnumerable<HistoricActivity>> HistoricActivities()
        {
            var fitbitPackages = await GetFitbitPackages();

            return CalculateHistoricActivities(fitbitPackages);
        }

        /// <summary>
        /// Yields five entries in a fixed order: wearing, moderate movement, fast movement and
        /// steps for today, followed by today's social activity.
        /// </summary>
        private IEnumerable<ActualActivity> CalculateActualActivities(IList<FitbitPackage> fitbitPackages)
        {
            var actualActivities = new List<ActualActivity>();

            actualActivities.Add(ActivityTrackingCalculator.CreateActualActivity(
                ActualPeriod.Today, Activity.Wearing, fitbitPackages, _dateTimeProvider));
            actualActivities.Add(ActivityTrackingCalculator.CreateActualActivity(
                ActualPeriod.Today, Activity.ModerateMovement, fitbitPackages, _dateTimeProvider));
            actualActivities.Add(ActivityTrackingCalculator.CreateActualActivity(
                ActualPeriod.Today, Activity.FastMovement, fitbitPackages, _dateTimeProvider));
            actualActivities.Add(ActivityTrackingCalculator.CreateActualActivity(
                ActualPeriod.Today, Activity.Steps, fitbitPackages, _dateTimeProvider));

            // The social result is scored by a SocialScoresCalculator created on each call rather
            // than held as a field.
            actualActivities.Add(SocialActivityTodayCalculator.CalculateTodayActivity(
                fitbitPackages, new SocialScoresCalculator(), _dateTimeProvider));

            return actualActivities;
        }

        /// <summary>
        /// Entries are appended period by period (three times of today, four weeks, seven days,
        /// twelve months), and the social history comes last, so anything relying on order sees
        /// this sequence.
        /// </summary>
        private IEnumerable<HistoricActivity> CalculateHistoricActivities(IList<FitbitPackage> fitbitPackages)
        {
            var historicActivities = new List<HistoricActivity>();
            historicActivities.AddRange(ActivityTrackingCalculator.CreateHistoricActivity(
                HistoricPeriod.ThreeTimesOfToday, fitbitPackages, _dateTimeProvider));
            historicActivities.AddRange(ActivityTrackingCalculator.CreateHistoricActivity(
                HistoricPeriod.LastFourWeeks, fitbitPackages, _dateTimeProvider));
            historicActivities.AddRange(ActivityTrackingCalculator.CreateHistoricActivity(
                HistoricPeriod.LastSevenDays, fitbitPackages, _dateTimeProvider));
            historicActivities.AddRange(ActivityTrackingCalculator.CreateHistoricActivity(
                HistoricPeriod.LastTwelveMonths, fitbitPackages, _dateTimeProvider));
            historicActivities.AddRange(SocialActivityHistoryCalculator.CalculateHistoricActivities(
                fitbitPackages, new SocialScoresCalculator(), _dateTimeProvider));
            return historicActivities;
        }

        /// <summary>
        /// ToList materializes the repository result so the several calculators enumerate one fixed
        /// list instead of the source sequence again.
        /// </summary>
        private async Task<List<FitbitPackage>> GetFitbitPackages()
        {
            var fitbitPackages = await _fitbitPackageRepository.GetAll(System.TimeZoneInfo.Local, null);
            return fitbitPackages.ToList();
        }
    }
}
