/*
 * Bridges Microsoft.Extensions.Logging into the in-app log. The provider creates a new logger for
 * each category it is asked for. Each logger drops messages below Information, maps the level to a
 * log message type, and writes "category: text" through Log.Instance.
 */
using System;
using Microsoft.Extensions.Logging;

namespace RENBEVIA.Foundation.Logger
{
    /// <summary>
    /// Writes the app's ILogger messages into the in-app log.
    /// </summary>
    public sealed class LogLoggerProvider : ILoggerProvider
    {
        public ILogger CreateLogger(string categoryName) => new LogLogger(categoryName);

        public void Dispose()
        {
        }

        private sealed class LogLogger : ILogger
        {
            private readonly string _category;

            public LogLogger(string category)
            {
                _category = category;
            }

            public IDisposable BeginScope<TState>(TState state) => null;

            /// <summary>
            /// Trace and Debug are below Information, so they return false, and Log drops them
            /// before formatting anything.
            /// </summary>
            public bool IsEnabled(LogLevel logLevel) => logLevel >= LogLevel.Information;

            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
            {
                if (!IsEnabled(logLevel))
                {
                    return;
                }
                // Critical and Error become Error, Warning stays Warning, and Information becomes
                // Info; for example, LogLevel.Critical is written as "Error".
                var type = logLevel >= LogLevel.Error ? LogMessageType.Error : logLevel == LogLevel.Warning ? LogMessageType.Warning : LogMessageType.Info;
                // The exception's text is appended after a space only when there is one, so a
                // message without an exception has nothing trailing.
                var text = formatter(state, exception) + (exception == null ? string.Empty : " " + exception);
                Logger.Log.Instance.Write(type.ToString(), $"{_category}: {text}");
            }
        }
    }
}
