/*
 * Passes the assistant's log calls on to the app's ILogger. Exceptions and errors go out at error
 * level, messages at information level and debug messages at debug level. Any property dictionary
 * is turned into text and added to the end of the message.
 */
using System;
using System.Collections.Generic;
using Component.DigitalAssistant.Utils;
using Microsoft.Extensions.Logging;

namespace Component.DigitalAssistant.Forms.Services
{
    /// <summary>
    /// The assistant's log goes to the app's log; properties are appended to the message.
    /// </summary>
    public class LogAdapter : ILogAdapter
    {
        private readonly ILogger<LogAdapter> _logger;

        public LogAdapter(ILogger<LogAdapter> logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// The exception is passed to the logger as well as its Message, so the logger gets the
        /// exception object and not just its text.
        /// </summary>
        public void Exception(Exception exception, Dictionary<string, string> properties = null) => _logger.LogError(exception, WithProperties(exception.Message, properties));

        public void Message(string message, Dictionary<string, string> properties = null) => _logger.LogInformation(WithProperties(message, properties));

        public void Error(string error, Dictionary<string, string> properties = null) => _logger.LogError(WithProperties(error, properties));

        public void DebugMessage(string message) => _logger.LogDebug(message);

        /// <summary>
        /// string.Join writes each KeyValuePair as "[key, value]", so "Failed" with {a: 1} becomes
        /// "Failed [a, 1]"; a null dictionary leaves the message as it is.
        /// </summary>
        private static string WithProperties(string message, Dictionary<string, string> properties) =>
            properties == null ? message : $"{message} {string.Join(", ", properties)}";
    }
}
