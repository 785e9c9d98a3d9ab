/*
 * Declares logging for exceptions, messages and errors, each with an optional string-to-string
 * property dictionary that defaults to null, plus DebugMessage, which takes no properties.
 */
namespace Component.DigitalAssistant.Utils
{
    using System;
    using System.Collections.Generic;

    public interface ILogAdapter
    {
        void Exception(Exception exception, Dictionary<string, string> properties = null);

        void Message(string message, Dictionary<string, string> properties = null);

        void Error(string error, Dictionary<string, string> properties = null);

        void DebugMessage(string message);
    }
}
