/*
 * Stores the UTC time of the latest assistant use in one configuration entry through the adapter,
 * and answers whether that time lies inside a given window. Reset writes default(DateTime), which
 * is DateTime.MinValue, so WasUsedWithin returns false for any ordinary window afterwards.
 */
using Component.DigitalAssistant.Facade;
using System;
using System.Threading.Tasks;

namespace Component.DigitalAssistant.Utility
{
    /// <summary>
    /// Tracks Digital Assistant usage using HearingAid application settings.
    /// </summary>
    public class DigitalAssistantUsageTracker : IDigitalAssistantUsageTracker
    {
        public const string ConfigKey = "DigitalAssistant.LastUsedDateUtc";

        private readonly IDigitalAssistantAdapter _adapter;

        public DigitalAssistantUsageTracker(IDigitalAssistantAdapter adapter)
        {
            _adapter = adapter;
        }

        public Task<DateTime> GetLastUsedTime() => _adapter.GetConfiguration<DateTime>(ConfigKey);

        public async Task<bool> WasUsedWithin(TimeSpan usageWindow)
        {
            var lastPossibleUsage = DateTime.UtcNow.Subtract(usageWindow);
            var lastUsedTime = await GetLastUsedTime();

            // The comparison is strict: a use exactly usageWindow ago counts as not used.
            return lastUsedTime > lastPossibleUsage;
        }

        public async Task TrackUsage() => await SetLastUsedTime(DateTime.UtcNow);

        public async Task Reset() => await SetLastUsedTime(default(DateTime));

        private Task SetLastUsedTime(DateTime time)
        {
            return _adapter.SetConfiguration(ConfigKey, time);
        }
    }
}
