/*
 * Base exception type for this component that carries only a message.
 */
using System;

namespace Component.DigitalAssistant.Exceptions
{
    public class DigitalAssistantBaseException : Exception
    {
        public DigitalAssistantBaseException(string message) : base(message)
        {
        }
    }
}
