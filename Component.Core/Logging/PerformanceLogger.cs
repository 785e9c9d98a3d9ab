/*
 * Times a block of work. The constructor starts a stopwatch, and Dispose stops it and writes one
 * Information entry. That entry carries the elapsed milliseconds, the measurement key and any
 * extra dimensions. Wrapping the work in a using block makes the measured span run from
 * construction to disposal.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.Logging;

namespace Component.Core.Logging
{
    public class PerformanceLogger : IDisposable
    {
        private readonly ILogger _logAdapter;
        private readonly string _key;
        private readonly Dictionary<string, string> _additionalDimensions;
        private readonly Stopwatch _stopwatch;


        [ExcludeFromCodeCoverage]
        public PerformanceLogger(ILogger logAdapter, string key,
            Dictionary<string, string> additionalDimensions = null)
        {
            _logAdapter = logAdapter;
            _key = key;
            _additionalDimensions = additionalDimensions;
            _stopwatch = Stopwatch.StartNew();
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if an extra dimension reuses the key Duration or
        /// MeasurementKey, because both keys are already present in logThis.
        /// </summary>
        private void StopAndLog(string key, Dictionary<string, string> additionalDimensions = null)
        {
            _stopwatch.Stop();
            var logThis = new Dictionary<string, string>()
            {
                {"Duration", _stopwatch.ElapsedMilliseconds.ToString()},
                {"MeasurementKey", key},
            };

            if (additionalDimensions != null)
            {
                foreach (var item in additionalDimensions)
                {
                    logThis.Add(item.Key, item.Value);
                }
            }

            _logAdapter.LogWithCustomDimensions(LogLevel.Information, $"[PERFORMANCE] {key}", logThis);
        }

        public void Dispose()
        {
            this.StopAndLog(_key, _additionalDimensions);
        }
    }
}
