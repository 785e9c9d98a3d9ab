/*
 * Turns a list of activity packages into per-period activity records: step totals come from
 * counter differences, movement and wearing durations from counted packages, and estimated flags
 * from the share of estimated packages. CreateHistoricActivity walks a historic range one period
 * at a time, CreateActualActivity handles a single actual period, and
 * CalculateActivityTrackingData builds a combined summary for one window. All of them pick
 * packages with IsPackageWithinPeriod. The first two send Steps through the step helpers and any
 * other activity through the mobility helpers. The class holds no state; each call reads only its
 * arguments and the injected date provider.
 */
using System.Collections.Generic;
using System.Linq;
using Component.Contracts;
using Component.Wellbeing.Contracts.Models;
using Component.Wellbeing.Data.Processing.Models;
using Component.Wellbeing.Data.Processing.Utils;
using HistoricPeriodIncrementor = Component.Wellbeing.Data.Processing.Utils.HistoricPeriodIncrementor;

namespace Component.Wellbeing.Data.Processing.Services
{
    public static class ActivityTrackingCalculator
    {
        /// <summary>
        /// This is a lazy iterator: nothing is read until the result is enumerated, and each
        /// enumeration rebuilds every record from the package list.
        /// </summary>
        public static IEnumerable<HistoricActivity> CreateHistoricActivity(HistoricPeriod period, IList<FitbitPackage> fitbitPackages, IDateTimeProvider dateTimeProvider)
        {
            // Social is left to SocialActivityHistoryCalculator; every other Activity value yields
            // one record per period of the chosen historic range.
            foreach (var activity in System.Enum.GetValues(typeof(Activity)).OfType<Activity>().Where(a => a != Activity.Social))
            {
                // A fresh incrementor for each activity makes every activity restart from the
                // incrementor's first period instead of continuing where the previous activity
                // stopped.
                var timeForHistoricPeriod = new HistoricPeriodIncrementor(period, dateTimeProvider);

                // GetPeriodsCount is evaluated again on every pass, and the loop yields that many
                // records for each activity.
                for (var i = 0; i < timeForHistoricPeriod.GetPeriodsCount(); ++ i)
                {
                    var activityRecord = new ActivityRecord
                    {
                        PeriodStart = timeForHistoricPeriod.PeriodStart,
                        PeriodEnd = timeForHistoricPeriod.PeriodEnd
                    };

                    if (activity == Activity.Steps)
                    {
                        var stepsPackages = GetFitbitPackagesWithStepDataInTimeRange(activityRecord.PeriodStart, activityRecord.PeriodEnd, fitbitPackages);
                        activityRecord.StepCount = GetStepCountForPeriod(stepsPackages);
                        activityRecord.IsEstimated = CheckIfStepDataIsEstimated(stepsPackages);
                    }
                    else
                    {
                        var mobilityPackages = GetFitbitPackagesWithMobilityDataInTimeRange(activity, activityRecord.PeriodStart, activityRecord.PeriodEnd, fitbitPackages);
                        // The duration is the number of matching packages taken as minutes, capped
                        // at the window length.
                        activityRecord.Duration = GetDurationForPeriod(mobilityPackages, timeForHistoricPeriod.PeriodStart, timeForHistoricPeriod.PeriodEnd);
                        activityRecord.IsEstimated = CheckIfMobilityDataIsEstimated(mobilityPackages);
                    }

                    var historicActivity = new HistoricActivity
                    {
                        HistoricPeriod = period,
                        Activity = activity,
                        ActivityRecord = activityRecord
                    };

                    yield return historicActivity;
                    // The incrementor advances only after the record is yielded, so each record
                    // carries the window that was current when it was built, and the next pass
                    // reads the following window.
                    timeForHistoricPeriod.MoveNext();
                }
            }
        }

        /// <summary>
        /// This applies the same per-activity logic as one pass of CreateHistoricActivity, but to
        /// the single window from ActualPeriodDates. Social is not excluded here. Any activity that
        /// IsMobilityClassInActivity does not list gets a zero duration and IsEstimated false,
        /// because its package list is empty.
        /// </summary>
        public static ActualActivity CreateActualActivity(ActualPeriod actualPeriod, Activity activity, IList<FitbitPackage> fitbitPackages, IDateTimeProvider dateTimeProvider)
        {
            var activityRecord = new ActivityRecord
            {
                PeriodStart = ActualPeriodDates.Start(actualPeriod, dateTimeProvider),
                PeriodEnd = ActualPeriodDates.End(actualPeriod, dateTimeProvider)
            };

            if (activity == Activity.Steps)
            {
                var stepsPackages = GetFitbitPackagesWithStepDataInTimeRange(activityRecord.PeriodStart, activityRecord.PeriodEnd, fitbitPackages);
                activityRecord.StepCount = GetStepCountForPeriod(stepsPackages);
                activityRecord.IsEstimated = CheckIfStepDataIsEstimated(stepsPackages);
            }
            else
            {
                var mobilityPackages = GetFitbitPackagesWithMobilityDataInTimeRange(activity, activityRecord.PeriodStart, activityRecord.PeriodEnd, fitbitPackages);
                activityRecord.Duration = GetDurationForPeriod(mobilityPackages, activityRecord.PeriodStart, activityRecord.PeriodEnd);
                activityRecord.IsEstimated = CheckIfMobilityDataIsEstimated(mobilityPackages);
            }

            return new ActualActivity
            {
                ActualPeriod = actualPeriod,
                Activity = activity,
                ActivityRecord = activityRecord
            };
        }

        /// <summary>
        /// FastMovement is fed from mobility classes 5 and 6. SocialActivity is null when the
        /// feature flag is off, and StepCounter is null when step counting is unsupported.
        /// </summary>
        public static ActivityData CalculateActivityTrackingData(
            System.DateTime periodStart,
            System.DateTime periodEnd,
            IList<FitbitPackage> fitbitPackages,
            IDateTimeProvider dateTimeProvider,
            bool isStepCountSupported,
            bool isOvdEnabled)
        {
            // Each duration filters and counts packages on its own over the same window.
            // WearingTime counts packages of any mobility class, so it is never smaller than
            // FastMovement or ModerateMovement, even after capping.
            var activityData = new ActivityData
            {
                PeriodStart = periodStart,
                PeriodEnd = periodEnd,
                FastMovement = GetDurationForPeriod(Activity.FastMovement, periodStart, periodEnd, fitbitPackages),
                ModerateMovement = GetDurationForPeriod(Activity.ModerateMovement, periodStart, periodEnd, fitbitPackages),
                WearingTime = GetDurationForPeriod(Activity.Wearing, periodStart, periodEnd, fitbitPackages),
                SocialActivity = isOvdEnabled ? CreateSocialActivity(periodStart, periodEnd, fitbitPackages, dateTimeProvider) : null
            };

            activityData.StepCounter = GetStepsCount(periodStart, periodEnd, fitbitPackages, isStepCountSupported);

            return activityData;
        }

        /// <summary>
        /// Returns null rather than zero when step counting is unsupported, so an unsupported
        /// counter stays distinguishable from a count of zero steps.
        /// </summary>
        private static uint? GetStepsCount(System.DateTime periodStart, System.DateTime periodEnd, IList<FitbitPackage> fitbitPackages, bool isStepCountSupported)
        {
            return isStepCountSupported ? (uint?) GetStepCountForPeriod(periodStart, periodEnd, fitbitPackages) : null;
        }

        /// <summary>
        /// Days are scored from the whole package list, not just the window. The one-day record for
        /// periodStart to periodEnd is then taken from them and its raw level is mapped.
        /// </summary>
        private static SocialActivityData? CreateSocialActivity(System.DateTime periodStart, System.DateTime periodEnd, IList<FitbitPackage> fitbitPackages, IDateTimeProvider dateTimeProvider)
        {
            var calculator = new SocialScoresCalculator();
            var socialActivities = calculator.CalculateByDays(fitbitPackages);
            var todayActivityRecord = SocialActivityTodayCalculator.CreateActivityRecordForOneDay(periodStart, periodEnd, socialActivities, dateTimeProvider);
            var mapped = RawLevelToSocialActivityLevelMapper.Map(todayActivityRecord.LevelRaw);

            // A mapped level whose numeric value is 0 becomes null. Any other value is cast by
            // number into SocialActivityData, so the two enums must keep matching numeric values.
            if ((int) mapped == 0)
            {
                return null;
            }
            else
            {
                return (SocialActivityData) mapped;
            }
        }

        private static System.TimeSpan GetDurationForPeriod(Activity activity, System.DateTime periodStart, System.DateTime periodEnd, IList<FitbitPackage> fitbitPackages)
        {
            var fitbitPackagesOfActivityInTimeRange = GetFitbitPackagesWithMobilityDataInTimeRange(activity, periodStart, periodEnd, fitbitPackages);
            return GetDurationForPeriod(fitbitPackagesOfActivityInTimeRange, periodStart, periodEnd);
        }

        /// <summary>
        /// Each package counts as one minute of activity. Example: 90 matching packages in a
        /// one-hour window give 90 minutes, which is capped to 60, while 20 packages give 20
        /// minutes.
        /// </summary>
        private static System.TimeSpan GetDurationForPeriod(IReadOnlyList<FitbitPackage> fitbitPackagesOfActivityInTimeRange, System.DateTime periodStart, System.DateTime periodEnd)
        {
            var activityDuration = periodEnd - periodStart;

            var packagesDuration = System.TimeSpan.FromMinutes(fitbitPackagesOfActivityInTimeRange.Count());

            return packagesDuration > activityDuration ? activityDuration : packagesDuration;
        }

        /// <summary>
        /// The result is a materialized list, so callers can take Count and check estimates without
        /// running the filters again.
        /// </summary>
        private static IReadOnlyList<FitbitPackage> GetFitbitPackagesWithMobilityDataInTimeRange(Activity activity, System.DateTime periodStart, System.DateTime periodEnd, IList<FitbitPackage> fitbitPackages)
        {
            return fitbitPackages
                .Where(p => IsPackageWithinPeriod(periodStart, periodEnd, p))
                .Where(p => IsMobilityClassInActivity(p.MobilityClass, activity))
                .ToList();
        }

        /// <summary>
        /// Keeps only in-window packages that carry a step counter, ordered by earliest and then
        /// latest estimated timestamp, so First and Last in GetStepCountForPeriod are the oldest
        /// and newest readings.
        /// </summary>
        private static IReadOnlyList<FitbitPackage> GetFitbitPackagesWithStepDataInTimeRange(System.DateTime periodStart, System.DateTime periodEnd, IList<FitbitPackage> fitbitPackages)
        {
            return fitbitPackages
                .Where(p => IsPackageWithinPeriod(periodStart, periodEnd, p) && p.StepCounter != null)
                .OrderBy(p => p.EstimatedTimestampMin)
                .ThenBy(p => p.EstimatedTimestampMax)
                .ToList();
        }

        /// <summary>
        /// A package belongs to a window when its earliest timestamp lies after periodStart and at
        /// or before periodEnd, and its latest timestamp passes periodEnd by no more than one
        /// window length. Example: for 10:00 to 11:00, a package starting at exactly 10:00 is
        /// excluded because the start is exclusive, and one running from 10:59 to 11:45 is included
        /// because 11:45 is not after 12:00.
        /// </summary>
        private static bool IsPackageWithinPeriod(System.DateTime periodStart, System.DateTime periodEnd, FitbitPackage package)
        {
            return package.EstimatedTimestampMin > periodStart
                   && package.EstimatedTimestampMin <= periodEnd
                   && package.EstimatedTimestampMax <= periodEnd + (periodEnd - periodStart);
        }

        /// <summary>
        /// An empty or wholly unestimated list gives false; otherwise the result is true when at
        /// least half of the packages are estimated.
        /// </summary>
        private static bool CheckIfStepDataIsEstimated(IReadOnlyList<FitbitPackage> fitbitPackagesInTimeRange)
        {
            var estimatedPackages = fitbitPackagesInTimeRange.Count(x => x.Estimated);
            return estimatedPackages > 0 && AreMoreThanHalfThePackagesEstimated(fitbitPackagesInTimeRange, estimatedPackages);
        }

        /// <summary>
        /// Applies the same rule as the step check, here to mobility packages.
        /// </summary>
        private static bool CheckIfMobilityDataIsEstimated(IReadOnlyList<FitbitPackage> fitbitPackagesInTimeRange)
        {
            var estimatedPackages = fitbitPackagesInTimeRange.Count(p => p.Estimated);
            return estimatedPackages > 0 && AreMoreThanHalfThePackagesEstimated(fitbitPackagesInTimeRange, estimatedPackages);
        }

        private static bool AreMoreThanHalfThePackagesEstimated(IReadOnlyCollection<FitbitPackage> fitbitPackagesInTimeRange, int estimatedPackages)
        {
            // The comparison is inclusive: 2 estimated out of 4 gives 2 >= 2.0 and counts as
            // estimated, while 1 out of 3 gives 1 >= 1.5, which is false. Without the callers'
            // zero check, an empty list would pass as 0 >= 0.
            return estimatedPackages >= fitbitPackagesInTimeRange.Count * 0.5;
        }

        private static uint GetStepCountForPeriod(System.DateTime periodStart, System.DateTime periodEnd, IList<FitbitPackage> fitbitPackages)
        {
            var fitbitPackagesWithStepCountInTimeRange = GetFitbitPackagesWithStepDataInTimeRange(periodStart, periodEnd, fitbitPackages);

            return GetStepCountForPeriod(fitbitPackagesWithStepCountInTimeRange);
        }

        /// <summary>
        /// The counter is read as a running total: with two or more packages, the period's steps
        /// are the newest reading minus the oldest.
        /// </summary>
        private static uint GetStepCountForPeriod(IReadOnlyList<FitbitPackage> fitbitPackagesOfActivityInTimeRange)
        {
            switch (fitbitPackagesOfActivityInTimeRange.Count)
            {
                case 0:
                    return 0;
                case 1:
                    // A single package returns its raw counter value, not a difference.
                    return System.Convert.ToUInt32(fitbitPackagesOfActivityInTimeRange.First().StepCounter.Value);
                default:
                    var lastStepCounter = fitbitPackagesOfActivityInTimeRange.Last().StepCounter;
                    var firstStepCounter = fitbitPackagesOfActivityInTimeRange.First().StepCounter;

                    // A newer reading below the older one gives 0 instead of a negative result.
                    // Example: first 1200 and last 1500 give 300, while first 1500 and last 200
                    // give 0.
                    if (lastStepCounter < firstStepCounter)
                        return 0;

                    return System.Convert.ToUInt32(lastStepCounter - firstStepCounter);
            }
        }

        /// <summary>
        /// FastMovement matches mobility classes 5 and 6, ModerateMovement matches 4, Wearing
        /// matches every class, and any other activity matches none.
        /// </summary>
        private static bool IsMobilityClassInActivity(uint mobilityClass, Activity activity)
        {
            switch (activity)
            {
                case Activity.FastMovement:
                    return mobilityClass == 5 || mobilityClass == 6;
                case Activity.ModerateMovement:
                    return mobilityClass == 4;
                case Activity.Wearing:
                    return true;
                default:
                    return false;
            }
        }
    }
}
