/*
 * Records a readout gap: the missed activity, the last known counters, and when the gap started
 * and ended.
 */
using System;

namespace Component.Wellbeing.Contracts.Models
{
    public class MissingActivity
    {
        /// <summary>
        /// MissedActivity starts as an empty LongTermActivity, so new instances never hold null
        /// there.
        /// </summary>
        public MissingActivity()
        {
            MissedActivity = new LongTermActivity();
        }

        public LongTermActivity MissedActivity { get; set; }

        public uint LastKnownStepCount { get; set; }

        public int LastKnownOperationTimeCounter { get; set; }

        public DateTime MissedPeriodStart { get; set; }

        public DateTime MissedPeriodEnd { get; set; }
    }
}
