/*
 * Immutable result of a reset check: whether a reset was detected, whether initialization is
 * needed, and an optional reset time that stays null unless it is passed.
 */
using System;

namespace Component.Wellbeing.Data.DeviceReadout.Models
{
    /// <summary>
    /// Wrapper class to save the results of the CheckIfResetHappened function.
    /// </summary>
    public class CheckResetResult
    {
        public DateTime? ResetDateTime { get; }
        public bool IsResetDetected { get; }
        public bool IsInitializationNeeded { get; }

        public CheckResetResult(bool isResetDetected, bool isInitializationNeeded, DateTime? resetDateTime = null)
        {
            ResetDateTime = resetDateTime;
            IsResetDetected = isResetDetected;
            IsInitializationNeeded = isInitializationNeeded;
        }
    }
}
