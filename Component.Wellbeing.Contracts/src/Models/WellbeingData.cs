/*
 * Wraps a sequence of actual activities and one of historic activities and answers lookups by
 * period and activity kind: a single record for an actual period, a start-ordered list for a
 * historic one. Equality and hashing walk both sequences in order, so the same items in a
 * different order make a different value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Component.Wellbeing.Contracts.Models
{
    public sealed class WellbeingData : IEquatable<WellbeingData>
    {
        public WellbeingData(
            IEnumerable<ActualActivity> actualActivities,
            IEnumerable<HistoricActivity> historicActivities)
        {
            // The sequences are kept as passed and enumerated again on every query, comparison and
            // hash.
            _actualActivities = actualActivities;
            _historicActivities = historicActivities;
        }

        private readonly IEnumerable<ActualActivity> _actualActivities;
        private readonly IEnumerable<HistoricActivity> _historicActivities;

        /// <summary>
        /// Falls back to a zero-duration record with Unknown quality when the sequence is null,
        /// nothing matches, or the first match holds no record; only the first match counts.
        /// </summary>
        public ActivityRecord ForActualPeriod(
            ActualPeriod period,
            Activity type
        ) =>
            _actualActivities
                ?.FirstOrDefault(a => a.ActualPeriod == period && a.Activity == type)
                ?.ActivityRecord ?? new ActivityRecord
            {
                Duration = TimeSpan.FromSeconds(0.0d),
                Quality = QualityIndicator.Unknown,
                StepCount = 0
            };

        /// <summary>
        /// A null historic sequence short-circuits the whole chain and returns null; a sequence
        /// with no matches returns an empty list.
        /// </summary>
        public ICollection<ActivityRecord> ForHistoricPeriod(
            HistoricPeriod period,
	        Activity type
        ) => _historicActivities
	        ?.Where(h => h.HistoricPeriod == period && h.Activity == type)
	        .Select(x => x.ActivityRecord)
            .OrderBy(p => p.PeriodStart)
            .ToList();

        public bool Equals(WellbeingData other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // Order matters: SequenceEqual compares item by item using each item's Equals.
            return AreActivitiesEqual(_actualActivities, other._actualActivities)
                   && AreActivitiesEqual(_historicActivities, other._historicActivities);
        }

        private static bool AreActivitiesEqual<T>(IEnumerable<T> firstList, IEnumerable<T> secondList)
        {
            // Covers both sequences null or the same reference.
            if (Equals(firstList, secondList))
                return true;
            if (firstList == null || secondList == null)
                return false;
            return firstList.SequenceEqual(secondList);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            return obj.GetType() == GetType() && Equals((WellbeingData) obj);
        }

        public override int GetHashCode()
        {
            return GetActivitiesHashCode(_actualActivities) * 397 ^
                   GetActivitiesHashCode(_historicActivities);
        }

        private static int GetActivitiesHashCode<T>(IEnumerable<T> activities)
        {
            if (activities == null)
                return 0;
            // Order-dependent fold; items hashing to 5 then 7 give (19*31+5)*31+7 = 18421.
            return activities.Aggregate(19, (current, activity) => (current * 31) + activity.GetHashCode());
        }
    }
}
