/*
 * Immutable result of the long-term activity reset check. It holds whether the check succeeded and
 * whether the handling configs should be reset, and, when known, the latest data logging reset
 * time, the previous estimation date and the caught-up long-term activity.
 */
using System;
using Component.Wellbeing.Contracts.Models;

namespace Component.Wellbeing.Data.DeviceReadout.Models
{
    /// <summary>
    /// Wrapper class to save the results of the CheckForLongTermActivityReset function.
    /// </summary>
    public class LongTermHandlingResult
    {
        public bool IsResetCheckSuccessful { get; }
        public bool ShouldResetLongTermHandlingConfigs { get; }
        public DateTime? LatestDataLoggingReset { get; }
        public DateTime? PreviousEstimationDate { get; }
        public LongTermActivity CatchedUpLongTermActivity { get; }

        public LongTermHandlingResult(bool isResetCheckSuccessful, bool shouldResetLongTermHandlingConfigs,
            DateTime? latestDataLoggingReset, DateTime? previousEstimationDate,
            LongTermActivity catchedUpLongTermActivity)
        {
            IsResetCheckSuccessful = isResetCheckSuccessful;
            LatestDataLoggingReset = latestDataLoggingReset;
            PreviousEstimationDate = previousEstimationDate;
            CatchedUpLongTermActivity = catchedUpLongTermActivity;
            ShouldResetLongTermHandlingConfigs = shouldResetLongTermHandlingConfigs;
        }

        /// <summary>
        /// Shorthand for results that carry only the two flags; the reset time, the estimation date
        /// and the caught-up activity are all null.
        /// </summary>
        public LongTermHandlingResult(bool isResetCheckSuccessful, bool shouldResetLongTermHandlingConfigs):
            this(isResetCheckSuccessful, shouldResetLongTermHandlingConfigs, null, null, null)
        {
        }
    }
}
