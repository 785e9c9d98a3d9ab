/*
 * Holds one measured activity span: its period bounds, duration, level, raw level, quality,
 * estimate flag and step count, with value equality over a subset of those fields.
 */
using System;

namespace Component.Wellbeing.Contracts.Models
{
    public sealed class ActivityRecord : IEquatable<ActivityRecord>
    {
        /// <summary>
        /// Records are equal when start, end, duration, quality and raw level match, so records
        /// that differ only in Level, IsEstimated or StepCount compare equal.
        /// </summary>
        public bool Equals(ActivityRecord other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return PeriodStart.Equals(other.PeriodStart) && PeriodEnd.Equals(other.PeriodEnd) &&
                   Duration.Equals(other.Duration) && Quality == other.Quality && LevelRaw == other.LevelRaw;
        }

        public DateTime PeriodStart { get; set; }
        public DateTime PeriodEnd { get; set; }
        public TimeSpan Duration { get; set; }
        public int Level { get; set; }
        public int? LevelRaw { get; set; }
        public QualityIndicator Quality { get; set; }
        public bool IsEstimated { get; set; }
        public uint StepCount { get; set; }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            return obj.GetType() == GetType() && Equals((ActivityRecord) obj);
        }

        /// <summary>
        /// LevelRaw is left out of the hash, but equal records still get equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return (((PeriodStart.GetHashCode() * 397) ^ PeriodEnd.GetHashCode()) * 397 ^
                    Duration.GetHashCode()) * 397 ^ (int) Quality;
        }
    }
}
