/*
 * Two mask states; Disable is zero, so an unset value means disabled.
 */
namespace SELLATIX.Apps.Component.RemoteControl.Enums
{
    internal enum MaskEnableStatus
    {
        Disable,
        Enable
    }
}
