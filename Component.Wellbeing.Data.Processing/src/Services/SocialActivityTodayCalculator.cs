/*
 * Derives today's social activity level from raw packages. The scores calculator groups the
 * packages into per-day lists of scored activities. Today's list is split into three periods of
 * the day, and each period gets a level from the mean of its highest scores. The day's level is
 * the rounded mean of the period raw levels whose mapped level is not None. CalculateTodayActivity
 * calls CreateActivityRecordForOneDay, which calls ComputeActivityForThreeTimesOfADay, so the two
 * inner methods can also serve other days.
 */
using Component.Wellbeing.Contracts.Models;
using System;
using System.Collections.Generic;
using Component.Contracts;
using System.Linq;
using Component.Wellbeing.Data.Processing.Utils;
using Component.Wellbeing.Data.Processing.Models;

namespace Component.Wellbeing.Data.Processing.Services
{
    /// <summary>
    /// The social activity today calculator.
    /// </summary>
    public class SocialActivityTodayCalculator
    {
        /// <summary>
        /// Compute Social Activity Today.
        /// </summary>
        /// <param name="fitbitPackages">The collected fitbit packages.</param>
        /// <param name="socialScoresCalculator">The social scores calculator.</param>
        /// <param name="dateTimeProvider">The date time provider.</param>
        /// <returns>The social activity of today.</returns>
        public static ActualActivity CalculateTodayActivity(IList<FitbitPackage> fitbitPackages, ISocialScoresCalculator socialScoresCalculator, IDateTimeProvider dateTimeProvider)
        {
            // Scores are computed for every day present in the packages, but only the entry keyed
            // by the date of today's period start is read later.
            var todayActivityRecord = CreateActivityRecordForOneDay(
                ActualPeriodDates.Start(ActualPeriod.Today, dateTimeProvider), 
                ActualPeriodDates.End(ActualPeriod.Today, dateTimeProvider), 
                socialScoresCalculator.CalculateByDays(fitbitPackages),
                dateTimeProvider
            );
            return new ActualActivity
            {
                Activity = Activity.Social,
                ActualPeriod = ActualPeriod.Today,
                ActivityRecord = todayActivityRecord
            };
        }

        /// <summary>
        /// Creates the activity of one day.
        /// </summary>
        /// <param name="periodStart">The period start.</param>
        /// <param name="periodEnd">The period end.</param>
        /// <param name="activitiesPerDay">The activities per day.</param>
        /// <param name="dateTimeProvider">The date time provider.</param>
        public static ActivityRecord CreateActivityRecordForOneDay(DateTime periodStart, DateTime periodEnd, IDictionary<DateTime, IList<SocialActivity>> activitiesPerDay, IDateTimeProvider dateTimeProvider)
        {
            var record = new ActivityRecord
            {
                PeriodStart = periodStart,
                PeriodEnd = periodEnd
            };
            // With no activities for that date the record keeps only its start and end, and
            // LevelRaw and Level stay unset.
            if (!activitiesPerDay.ContainsKey(periodStart.Date)) return record;

            var computedActivities = ComputeActivityForThreeTimesOfADay(activitiesPerDay[periodStart.Date], dateTimeProvider, periodStart.Date).ToList();
            // Only periods whose mapped level is not None count toward the divisor, while the sum
            // adds every raw level and counts a null as 0.
            double count = computedActivities.Count(activityRecord => activityRecord.Level != SocialActivityLevel.None);
            double sum = computedActivities.Sum(activityRecord => activityRecord.LevelRaw ?? 0);

            // When no period has a level, the record is returned without a level, which also
            // avoids dividing by zero.
            if (count < 1)
            {
                return record;
            }

            // Math.Round here uses its default rounding to even, unlike the away-from-zero
            // rounding of the period means: raw levels 4 and 7 give 5.5, which rounds to 6, while
            // 3 and 6 give 4.5, which rounds to 4.
            record.LevelRaw = (int) Math.Round(sum / count);
            record.Level = RawLevelToSocialActivityLevelMapper.Map(record.LevelRaw);
            return record;
        }


        /// <summary>
        /// Computes the social activity level for the three periods of a day.
        /// </summary>
        /// <param name="socialActivitiesOfADay">The social activities.</param>
        /// <param name="dateTimeProvider">The date time provider.</param>
        /// <param name="date">The date.</param>
        /// <returns>
        /// A list of three ActivityRecords, one for each categoryTime.
        /// </returns>
        public static IList<ActivityRecord> ComputeActivityForThreeTimesOfADay(IList<SocialActivity> socialActivitiesOfADay, IDateTimeProvider dateTimeProvider, DateTime date)
        {
            var firstPeriodActivities = new List<SocialActivity>();
            var secondPeriodActivities = new List<SocialActivity>();
            var lastPeriodActivities = new List<SocialActivity>();

            // The incrementor starts on the first of the three periods for the given date, and
            // each MoveNext advances it, so the three records must be read in this order.
            var historicPeriodIncrementor = new HistoricPeriodIncrementor(HistoricPeriod.ThreeTimesOfToday, dateTimeProvider, date);
            var morningPeriod = new ActivityRecord
            {
                PeriodStart = historicPeriodIncrementor.PeriodStart,
                PeriodEnd = historicPeriodIncrementor.PeriodEnd
            };
            historicPeriodIncrementor.MoveNext();
            var afternoonPeriod = new ActivityRecord
            {
                PeriodStart = historicPeriodIncrementor.PeriodStart,
                PeriodEnd = historicPeriodIncrementor.PeriodEnd
            };
            historicPeriodIncrementor.MoveNext();
            var eveningPeriod = new ActivityRecord
            {
                PeriodStart = historicPeriodIncrementor.PeriodStart,
                PeriodEnd = historicPeriodIncrementor.PeriodEnd
            };


            // An activity goes to the first period that fully contains its estimated interval,
            // with both bounds inclusive. One that spans a boundary or lies outside all three
            // periods is dropped and affects no level.
            foreach (var socialActivity in socialActivitiesOfADay)
            {
                if (socialActivity.EstimatedTimestampMin >= morningPeriod.PeriodStart && socialActivity.EstimatedTimestampMax <= morningPeriod.PeriodEnd)
                {
                    firstPeriodActivities.Add(socialActivity);
                }
                else if (socialActivity.EstimatedTimestampMin >= afternoonPeriod.PeriodStart && socialActivity.EstimatedTimestampMax <= afternoonPeriod.PeriodEnd)
                {
                    secondPeriodActivities.Add(socialActivity);
                }
                else if (socialActivity.EstimatedTimestampMin >= eveningPeriod.PeriodStart && socialActivity.EstimatedTimestampMax <= eveningPeriod.PeriodEnd)
                {
                    lastPeriodActivities.Add(socialActivity);
                }
            }

            // A period with too few activities gets a null raw level, which is then passed to the
            // mapper like any other value.
            int? MorningLevel = MeanOfKMaximumValues(firstPeriodActivities.Select(s => s.SpeechActivityScore).ToList());
            int? afternoonLevel = MeanOfKMaximumValues(secondPeriodActivities.Select(s => s.SpeechActivityScore).ToList());
            int? eveningLevel = MeanOfKMaximumValues(lastPeriodActivities.Select(s => s.SpeechActivityScore).ToList());

            morningPeriod.LevelRaw = MorningLevel;
            morningPeriod.Level = RawLevelToSocialActivityLevelMapper.Map(morningPeriod.LevelRaw);
            afternoonPeriod.LevelRaw = afternoonLevel;
            afternoonPeriod.Level = RawLevelToSocialActivityLevelMapper.Map(afternoonPeriod.LevelRaw);
            eveningPeriod.LevelRaw = eveningLevel;
            eveningPeriod.Level = RawLevelToSocialActivityLevelMapper.Map(eveningPeriod.LevelRaw);

            return new List<ActivityRecord>{ morningPeriod, afternoonPeriod, eveningPeriod };
        }

        
        /// <summary>
        /// Averages the PScrNumMaxVal highest values, padding with zeros when fewer are given, so
        /// periods with few activities are pulled down. Returns null when the list is null or
        /// shorter than PScrNumMinDur. For example, if the limit were 3, values 9, 2, 7, 6 give (9
        /// + 7 + 6) / 3 = 7.33, which becomes 7, and values 8, 5 become 8, 5, 0 and give 4.33,
        /// which becomes 4.
        /// </summary>
        private static int? MeanOfKMaximumValues(IList<int> values)
        {
            if (values == null || values.Count < SocialActivityConfiguration.PScrNumMinDur)
            {
                return null;
            }

            var kMaxValues = new List<int>(values);
            for (int i = values.Count; i < SocialActivityConfiguration.PScrNumMaxVal; i++)
            {
                kMaxValues.Add(0);
            }

            var average = kMaxValues.OrderByDescending(s => s).Take(SocialActivityConfiguration.PScrNumMaxVal).Average(s => s);

            // A mean ending in .5 rounds up, so 4.5 becomes 5.
            return (int) Math.Round(average, MidpointRounding.AwayFromZero);
        }
    }
}
