/*
 * Ties an activity record to the historic period and activity kind it falls in, with value
 * equality over all three, which WellbeingData uses when it filters, compares and hashes its
 * historic sequence.
 */
using System;

namespace Component.Wellbeing.Contracts.Models
{
    public sealed class HistoricActivity : IEquatable<HistoricActivity>
    {
        public bool Equals(HistoricActivity other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // Both records null counts as a match; otherwise ActivityRecord's equality decides.
            return Equals(ActivityRecord, other.ActivityRecord) && HistoricPeriod == other.HistoricPeriod &&
                   Activity == other.Activity;
        }

        public ActivityRecord ActivityRecord { get; set; }
        public HistoricPeriod HistoricPeriod { get; set; }
        public Activity Activity { get; set; }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            return obj.GetType() == GetType() && Equals((HistoricActivity) obj);
        }

        public override int GetHashCode()
        {
            // With no record the hash depends only on HistoricPeriod and Activity.
            return ((ActivityRecord != null ? ActivityRecord.GetHashCode() : 0) * 397 ^ (int) HistoricPeriod) * 397 ^
                   (int) Activity;
        }
    }
}
