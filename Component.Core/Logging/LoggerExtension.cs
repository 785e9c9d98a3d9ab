/*
 * Logs a fixed message at a chosen level and passes the custom dimensions dictionary as the
 * structured log state.
 */
using System.Collections.Generic;
using Microsoft.Extensions.Logging;

namespace Component.Core.Logging;

public static class LoggerExtension
{
    public static void LogWithCustomDimensions(this ILogger logger, LogLevel logLevel, string message, IDictionary<string, string> customDimensions)
    {
        logger.Log(logLevel, 0, customDimensions, null, (s, e) => message);
    }
}
