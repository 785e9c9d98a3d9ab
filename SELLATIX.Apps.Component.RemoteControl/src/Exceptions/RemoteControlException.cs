/*
 * Abstract base for this component's exceptions. Callers such as FeatureServicesHandler catch them
 * all through this one type.
 */
using System;

namespace SELLATIX.Apps.Component.RemoteControl.Exceptions
{
    [Serializable]
    public abstract class RemoteControlException : Exception
    {
        protected RemoteControlException(string message)
            : base(message)
        {
        }
    }
}
