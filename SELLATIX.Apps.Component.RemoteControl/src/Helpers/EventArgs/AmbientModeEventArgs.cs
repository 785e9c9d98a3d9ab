/*
 * Event arguments carrying an ambient mode value, set at construction and read-only afterwards.
 */
using SELLATIX.Apps.Component.RemoteControl.Enums;

namespace SELLATIX.Apps.Component.RemoteControl.Helpers.EventArgs
{
    internal class AmbientModeEventArgs : System.EventArgs
    {
        public AmbientModeEventArgs(AmbientMode ambientMode)
        {
            AmbientMode = ambientMode;
        }

        public AmbientMode AmbientMode { get; }
    }
}
