/*
 * Ties an activity record to the actual period and activity kind it describes, with value equality
 * over all three, which WellbeingData relies on when comparing and searching its sequences.
 */
using System;

namespace Component.Wellbeing.Contracts.Models
{
    public sealed class ActualActivity : IEquatable<ActualActivity>
    {
        public bool Equals(ActualActivity other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // The static Equals treats two null records as equal and otherwise uses
            // ActivityRecord's own equality.
            return Equals(ActivityRecord, other.ActivityRecord) && ActualPeriod == other.ActualPeriod &&
                   Activity == other.Activity;
        }

        public ActivityRecord ActivityRecord { get; set; }
        public ActualPeriod ActualPeriod { get; set; }
        public Activity Activity { get; set; }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            return obj.GetType() == GetType() && Equals((ActualActivity) obj);
        }

        public override int GetHashCode()
        {
            // A null record adds 0, so the hash then comes only from the two enum values.
            return ((ActivityRecord != null ? ActivityRecord.GetHashCode() : 0) * 397 ^ (int) ActualPeriod) * 397 ^
                   (int) Activity;
        }
    }
}
