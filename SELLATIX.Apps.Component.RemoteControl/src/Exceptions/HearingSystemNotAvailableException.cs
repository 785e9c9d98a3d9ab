/*
 * Remote control exception that carries only a message. InformationProvider catches it, logs it
 * and answers false.
 */
using System;

namespace SELLATIX.Apps.Component.RemoteControl.Exceptions
{
    [Serializable]
    public class HearingSystemNotAvailableException : RemoteControlException
    {
        public HearingSystemNotAvailableException(string message)
            : base(message)
        {
        }
    }
}
