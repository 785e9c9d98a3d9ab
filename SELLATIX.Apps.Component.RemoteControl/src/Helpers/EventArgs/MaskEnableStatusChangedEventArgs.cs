/*
 * Event arguments carrying a mask enable status, fixed at construction and exposed read-only.
 */
using SELLATIX.Apps.Component.RemoteControl.Enums;

namespace SELLATIX.Apps.Component.RemoteControl.Helpers.EventArgs
{
    internal class MaskEnableStatusChangedEventArgs : System.EventArgs
    {
        public MaskEnableStatusChangedEventArgs(MaskEnableStatus maskEnableStatus)
        {
            MaskEnableStatus = maskEnableStatus;
        }

        public MaskEnableStatus MaskEnableStatus { get; }
    }
}
