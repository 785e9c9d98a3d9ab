/*
 * Declares usage tracking: record a use, ask whether one fell within a given TimeSpan, and reset.
 */
namespace Component.DigitalAssistant.Utility
{
    using System;
    using System.Threading.Tasks;

    public interface IDigitalAssistantUsageTracker
    {
        Task<bool> WasUsedWithin(TimeSpan usageWindow);

        Task TrackUsage();

        Task Reset();
    }
}
