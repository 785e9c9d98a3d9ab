/*
 * Generates random WellbeingData shaped like the calculator output: historic entries for every
 * Activity across the four historic periods, plus one actual entry per Activity for today. Today's
 * step total is summed from the three-times-of-today slots into the static _dailySteps.
 * CreateActivityRecord then uses that total for actual step records, so those slots must be built
 * before the actual activities. Historic slot boundaries come from HistoricPeriodIncrementor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Component.Contracts;
using Component.Wellbeing.Contracts.Models;
using Component.Wellbeing.Data.Processing.Extensions;
using NodaTime;

namespace Component.Wellbeing.Data.Processing.Utils
{
    public static class WellbeingMockData
    {
        /// <summary>
        /// Sum of today's slot step counts; it stays zero until GenerateRandomData runs, so actual
        /// step records made earlier show zero.
        /// </summary>
        private static int _dailySteps;

        public static WellbeingData GenerateRandomData(IDateTimeProvider dateTimeProvider)
        {
            var histData = new List<HistoricActivity>();
            // ToList matters because the generator is lazy and random: without it, the sum and
            // AddRange would each enumerate and get different values. Only Steps records carry
            // nonzero counts, so the sum is in effect today's steps.
            var timeslot = CreateRandomHistoricActivities(HistoricPeriod.ThreeTimesOfToday, 3, dateTimeProvider).ToList();
            _dailySteps = timeslot.Sum(x => (int) x.ActivityRecord.StepCount);
            histData.AddRange(timeslot);
            histData.AddRange(CreateRandomHistoricActivities(HistoricPeriod.LastSevenDays, 7, dateTimeProvider));
            histData.AddRange(CreateRandomHistoricActivities(HistoricPeriod.LastFourWeeks, 4, dateTimeProvider));
            histData.AddRange(CreateRandomHistoricActivities(HistoricPeriod.LastTwelveMonths, 12, dateTimeProvider));

            var actualData = new List<ActualActivity>();

            actualData.AddRange(CreateRandomActualActivities(ActualPeriod.Today, dateTimeProvider));

            return new WellbeingData(actualData, histData);
        }

        /// <summary>
        /// AddStartAndEndDate sets start and end dates only for Today; any other period leaves them
        /// unset.
        /// </summary>
        private static IEnumerable<ActualActivity> CreateRandomActualActivities(ActualPeriod period, IDateTimeProvider dateTimeProvider)
        {
            return Enum
                .GetValues(typeof(Activity))
                .OfType<Activity>()
                .Select(activity => new ActualActivity
                {
                    Activity = activity,
                    ActualPeriod = period,
                    ActivityRecord = AddStartAndEndDate(CreateActivityRecord(activity), period, dateTimeProvider)
                })
                .ToList();
        }

        private static ActivityRecord AddStartAndEndDate(ActivityRecord activityRecord, ActualPeriod period,
            IDateTimeProvider dateTimeProvider)
        {
            var localNow = LocalDateTime.FromDateTime(dateTimeProvider.Now).Date;
            var localNowMidnight = localNow.AtMidnight();

            if (period == ActualPeriod.Today)
            {
                activityRecord.PeriodStart = localNowMidnight.ToDateTime();
                activityRecord.PeriodEnd = localNowMidnight.PlusDays(1).ToDateTime();
            }

            return activityRecord;
        }

        /// <summary>
        /// Lazily yields one record per Activity for each of count slots. All activities in a slot
        /// share its window and its estimated flag, except Social, which is never estimated.
        /// Next(100) &gt; 50 is true for 51–99, so about 49% of slots are estimated.
        /// </summary>
        private static IEnumerable<HistoricActivity> CreateRandomHistoricActivities(HistoricPeriod period, int count, IDateTimeProvider dateTimeProvider)
        {
            var random = new Random();
            var currentTime = new HistoricPeriodIncrementor(period, dateTimeProvider);

            for (var i = 0; i < count; i++)
            {
                var isEstimated = random.Next(100) > 50;

                foreach (Activity activityValue in Enum.GetValues(typeof(Activity)))
                {
                    var record = CreateActivityRecord(activityValue, period);
                    record.IsEstimated = activityValue != Activity.Social && isEstimated;
                    record.PeriodStart = currentTime.PeriodStart;
                    record.PeriodEnd = currentTime.PeriodEnd;
                    var activity = new HistoricActivity
                    {
                        HistoricPeriod = period,
                        Activity = activityValue,
                        ActivityRecord = record
                    };

                    yield return activity;
                }

                currentTime.MoveNext();
            }
        }

        /// <summary>
        /// Without a period the record is for an actual activity, so its steps come from
        /// _dailySteps; with a period, steps are drawn from 0–7999. Duration is zero for Unknown
        /// quality or Social, and only Social gets a Level, from 0 to 4.
        /// </summary>
        public static ActivityRecord CreateActivityRecord(Activity activity, HistoricPeriod? period = null)
        {
            var quantity = GetRandomEnumValue<QualityIndicator>();

            int stepCount = 0;

            if (activity == Activity.Steps)
            {
                stepCount = period.HasValue ? new Random().Next(0, 8000) : _dailySteps;
            }

            return new ActivityRecord
            {
                Duration = quantity == QualityIndicator.Unknown || activity == Activity.Social
                    ? TimeSpan.Zero : GetRandomTimeSpanForPeriod(period),
                Quality = quantity,
                Level = (activity == Activity.Social ? new Random().Next(0, 5) : 0),
                StepCount = (uint) stepCount
            };
        }

        /// <summary>
        /// Next(n) times NextDouble lies in [0, n-1). Three-times slots stay under 7 hours, days
        /// under 23 hours, weeks under 6 days and months under 29 days; with no period the result
        /// is under 7 hours.
        /// </summary>
        private static TimeSpan GetRandomTimeSpanForPeriod(HistoricPeriod? period = null)
        {
            var random = new Random();

            if (period.HasValue)
            {
                switch (period.Value)
                {
                    case HistoricPeriod.ThreeTimesOfToday:
                        return TimeSpan.FromHours(random.Next(8) * random.NextDouble());
                    case HistoricPeriod.LastSevenDays:
                        return TimeSpan.FromHours(random.Next(24) * random.NextDouble());
                    case HistoricPeriod.LastFourWeeks:
                        return TimeSpan.FromDays(random.Next(7) * random.NextDouble());
                    case HistoricPeriod.LastTwelveMonths:
                        return TimeSpan.FromDays(random.Next(30) * random.NextDouble());
                }
            }

            return TimeSpan.FromHours(random.Next(8) * random.NextDouble());
        }

        /// <summary>
        /// Ordering by fresh Guids shuffles the values before the first is taken; an enum with no
        /// values gives default(T).
        /// </summary>
        private static T GetRandomEnumValue<T>()
        {
            return Enum.GetValues(typeof(T))
                .OfType<T>()
                .OrderBy(e => Guid.NewGuid())
                .FirstOrDefault();
        }
    }
}
