/*
 * A fluent builder that puts together a LogMessage from a type and a text. Build stamps the
 * message with the local DateTime.Now at the moment Build runs, not when the setters were called.
 */
using System;
using RENBEVIA.Foundation.Logger;

namespace DRALADEX.Core.DebugPages.Services
{
    internal class LogMessageBuilder
    {
        private string _logMessageType;
        private string _message;

        public LogMessage Build()
        {
            // A field that was never set stays null in the built message.
            return new LogMessage
            {
                Timestamp = DateTime.Now,
                Content = _message,
                Type = this._logMessageType
            };
        }

        public LogMessageBuilder WithLogMessageType(LogMessageType logMessageType)
        {
            // Stores the enum's name, so LogMessageType.Error becomes "Error", which matches the
            // string comparisons on Type made elsewhere.
            return WithLogMessageType(logMessageType.ToString());
        }

        public LogMessageBuilder WithLogMessageType(string logMessageType)
        {
            _logMessageType = logMessageType;

            return this;
        }

        public LogMessageBuilder WithMessage(string message)
        {
            _message = message;

            return this;
        }
    }
}
