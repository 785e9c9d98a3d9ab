/*
 * Builds the social-activity history for several periods from one batch of Fitbit packages. The
 * injected scores calculator first groups the packages into per-day social activities. These are
 * then turned into records for three times of today, followed by averaged records for the last
 * seven days, four weeks and twelve months, all tagged as social activity. Each averaged record
 * holds the truncated mean of the daily raw levels that exist within its range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Component.Contracts;
using Component.Wellbeing.Contracts.Models;
using Component.Wellbeing.Data.Processing.Utils;
using NodaTime;

namespace Component.Wellbeing.Data.Processing.Services
{
    /// <summary>
    /// Stateless: every member is static and takes the clock and the scores calculator as
    /// arguments.
    /// </summary>
    public class SocialActivityHistoryCalculator
    {
        /// <summary>
        /// The result order is fixed: today's entries come first, then each period's entries in the
        /// order its incrementor produces them.
        /// </summary>
        public static IEnumerable<HistoricActivity> CalculateHistoricActivities(IList<FitbitPackage> fitbitPackages, ISocialScoresCalculator socialScoresCalculator, IDateTimeProvider dateTimeProvider)
        {
            var activitiesPerDay = socialScoresCalculator.CalculateByDays(fitbitPackages);
            var historicActivity = new List<HistoricActivity>();

            historicActivity.AddRange(CalculateHistoricActivitiesForThreeTimesOfToday(activitiesPerDay, dateTimeProvider));
            historicActivity.AddRange(CalculateAverageHistoricActivities(HistoricPeriod.LastSevenDays, activitiesPerDay, dateTimeProvider));
            historicActivity.AddRange(CalculateAverageHistoricActivities(HistoricPeriod.LastFourWeeks, activitiesPerDay, dateTimeProvider));
            historicActivity.AddRange(CalculateAverageHistoricActivities(HistoricPeriod.LastTwelveMonths, activitiesPerDay, dateTimeProvider));

            return historicActivity;
        }

        private static IEnumerable<HistoricActivity> CalculateHistoricActivitiesForThreeTimesOfToday(IDictionary<DateTime, IList<Data.Processing.Models.SocialActivity>> activitiesPerDay, IDateTimeProvider dateTimeProvider)
        {
            var activitiesOfToday = new List<Data.Processing.Models.SocialActivity>();
            // Now.Date gives the clock's date at midnight. DateTime equality compares ticks and
            // ignores Kind, so the day keys must be midnight values to match.
            var today = dateTimeProvider.Now.Date;
            // When today has no entry, an empty list is passed and the three-times computation
            // still runs, just without activities.
            if (activitiesPerDay.ContainsKey(today))
            {
                activitiesOfToday = activitiesPerDay[today].ToList();
            }

            return SocialActivityTodayCalculator.ComputeActivityForThreeTimesOfADay(activitiesOfToday, dateTimeProvider, today)
                                                .Select(activityRecord => new HistoricActivity
                                                {
                                                    Activity = Activity.Social,
                                                    HistoricPeriod = HistoricPeriod.ThreeTimesOfToday,
                                                    ActivityRecord = activityRecord
                                                })
                                                .ToList();
        }

        /// <summary>
        /// This is a lazy iterator, but AddRange in the caller drains it at once. The incrementor's
        /// current bounds are read before MoveNext advances it, and GetPeriodsCount is evaluated
        /// again on every loop test.
        /// </summary>
        private static IEnumerable<HistoricActivity> CalculateAverageHistoricActivities(HistoricPeriod historicPeriod, IDictionary<DateTime, IList<Data.Processing.Models.SocialActivity>> activitiesPerDay, IDateTimeProvider dateTimeProvider)
        {
            var timeForHistoricPeriod = new HistoricPeriodIncrementor(historicPeriod, dateTimeProvider);

            for (int i = 0; i < timeForHistoricPeriod.GetPeriodsCount(); i++)
            {
                var activityRecord = CreateAverageActivityRecordForMultipleDays(timeForHistoricPeriod.PeriodStart, timeForHistoricPeriod.PeriodEnd, activitiesPerDay, dateTimeProvider);

                var historicActivity = new HistoricActivity
                {
                    HistoricPeriod = historicPeriod,
                    Activity = Activity.Social,
                    ActivityRecord = activityRecord
                };
                yield return historicActivity;

                timeForHistoricPeriod.MoveNext();
            }
        }

        private static ActivityRecord CreateAverageActivityRecordForMultipleDays(DateTime periodStart, DateTime periodEnd, IDictionary<DateTime, IList<Data.Processing.Models.SocialActivity>> activitiesPerDay, IDateTimeProvider dateTimeProvider)
        {
            var averageActivityRecord = new ActivityRecord
            {
                PeriodStart = periodStart,
                PeriodEnd = periodEnd,
            };

            double numberOfValues = 0;
            double totalSum = 0;

            // Walks whole days: each step snaps iter to its own midnight through NodaTime and asks
            // for that day's record. Example: a start of day 1 at 10:00 and an end of day 3 at
            // 00:00 visit day 1 and day 2; equal bounds visit nothing.
            for (var iter = periodStart; iter < periodEnd; iter = iter.AddDays(1))
            {
                var localIter = LocalDateTime.FromDateTime(iter);
                var iterPeriodStart = localIter.Date.AtMidnight().ToDateTimeUnspecified();
                var iterPeriodEnd = localIter.Date.AtMidnight().ToDateTimeUnspecified().AddDays(1);
                var activity = SocialActivityTodayCalculator.CreateActivityRecordForOneDay(iterPeriodStart, iterPeriodEnd, activitiesPerDay, dateTimeProvider);

                // Days without a raw level are skipped rather than counted as zero, so they
                // neither lower the average nor add to the divisor.
                if (activity.LevelRaw.HasValue)
                {
                    numberOfValues++;
                    totalSum += activity.LevelRaw.Value;
                }
            }

            // No day had a value: only the bounds are returned, LevelRaw stays null and Level is
            // not set.
            if (numberOfValues < 1)
            {
                return averageActivityRecord;
            }

            // The int cast truncates: daily levels of 3, 4 and 4 give 11 / 3 = 3.67, stored as 3.
            averageActivityRecord.LevelRaw = (int)(totalSum / numberOfValues);
            averageActivityRecord.Level = RawLevelToSocialActivityLevelMapper.Map(averageActivityRecord.LevelRaw);

            return averageActivityRecord;
        }
    }
}
