/*
 * Times a block of work that is meant to sit in a using statement. The constructor starts a
 * stopwatch, and Dispose stops it and logs one message tagged with the key, the duration and any
 * extra dimensions. The constants are the measurement keys callers pass in.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Component.DigitalAssistant.Utils
{
    public sealed class PerformanceLogger : System.IDisposable
    {
        public const string ProcessUserSuggestionSelectionKey = "ProcessUserSuggestionSelection";
        public const string StartConversationKey = "StartConversation";
        public const string ResetUserConfigurableFeaturesToDefaultKey = "ResetUserConfigurableFeaturesToDefault";
        public const string GetContextInformationAsyncKey = "GetContextInformationAsync";
        public const string WriteToHearingInstrument = "WriteToHearingInstrument";

        private readonly ILogAdapter _logAdapter;
        private readonly string _key;
        private readonly Dictionary<string, string> _additionalDimensions;
        private readonly Stopwatch _stopwatch;

        public PerformanceLogger(ILogAdapter logAdapter, string key, Dictionary<string, string> additionalDimensions = null)
        {
            _logAdapter = logAdapter;
            _key = key;
            _additionalDimensions = additionalDimensions;
            _stopwatch = Stopwatch.StartNew();
        }

        /// <summary>
        /// A second Dispose logs again with the same duration, because stopping a stopwatch that
        /// has already stopped leaves its elapsed time unchanged.
        /// </summary>
        private void StopAndLog(string key, Dictionary<string, string> additionalDimensions = null)
        {
            _stopwatch.Stop();
            var properties = new Dictionary<string, string>
            {
                {"Duration", _stopwatch.ElapsedMilliseconds.ToString()},
                {"MeasurementKey", key},
            };

            if (additionalDimensions != null)
            {
                foreach (var keyValuePair in additionalDimensions)
                {
                    // Add throws ArgumentException if the extra dimensions contain Duration or
                    // MeasurementKey, and that exception surfaces when the using block ends.
                    properties.Add(keyValuePair.Key, keyValuePair.Value);
                }
            }

            _logAdapter.Message("[PERFORMANCE] " + key, properties);
        }

        public void Dispose()
        {
            StopAndLog(_key, _additionalDimensions);
        }
    }
}
