using Component.Wellbeing.Data.Processing.Extensions;
using NodaTime;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Component.Wellbeing.Data.Processing.Models
{
    /// <summary>
    /// One 30-minute block of the upload. Its stamps are in device-local time.
    /// </summary>
    public class ActivityData
    {
        /// <summary>
        /// Used to serialize object only if it has value
        /// </summary>
        public bool ShouldSerializeStepCounter()
        {
            return StepCounter.HasValue;
        }

        /// <summary>
        /// Used to serialize object only if it has value
        /// </summary>
        public bool ShouldSerializeSocialActivity()
        {
            return SocialActivity.HasValue;
        }

        /// <summary>
        /// Start time of the period in device's timezone.
        /// </summary>
        public DateTime PeriodStart { get; set; }

        /// <summary>
        /// End time of the period in device's timezone. 
        /// </summary>
        public DateTime PeriodEnd { get; set; }

        /// <summary>
        /// Time in which the activity level is between 2000 and 4999 steps per minute.
        /// </summary>
        public TimeSpan ModerateMovement { get; set; }

        /// <summary>
        /// Time in which the activity level is at least 5000 steps per minute.
        /// </summary>
        public TimeSpan FastMovement { get; set; }

        /// <summary>
        /// value of Off-Wrist from FitbitData
        /// </summary>
        public TimeSpan WearingTime { get; set; }

        /// <summary>
        /// Defines if there where some social activity registered.
        /// </summary>
        public SocialActivityData? SocialActivity { get; set; }

        /// <summary>
        /// integrated number of steps up to the 30-minute period.
        /// </summary>
        public uint? StepCounter { get; set; }

        public override bool Equals(object obj)
        {
            // The direct cast throws InvalidCastException for other types and
            // NullReferenceException for null. Comparison is by value across all fields.
            var that = (ActivityData)obj;

            return PeriodStart.Equals(that.PeriodStart) &&
               PeriodEnd.Equals(that.PeriodEnd) &&
               ModerateMovement.Equals(that.ModerateMovement) &&
               FastMovement.Equals(that.FastMovement) &&
               WearingTime.Equals(that.WearingTime) &&
               SocialActivity == that.SocialActivity &&
               StepCounter == that.StepCounter;
        }

        // needed to avoid the compile warning
        [ExcludeFromCodeCoverage]
        public override int GetHashCode()
        {
            // The hash remains reference-based, so equal instances can hash differently in sets or
            // dictionaries.
            return base.GetHashCode();
        }
    }
}
