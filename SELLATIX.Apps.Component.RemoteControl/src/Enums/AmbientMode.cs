/*
 * Lists ambient mode states; Unknown is zero, so default(AmbientMode) is Unknown.
 */
namespace SELLATIX.Apps.Component.RemoteControl.Enums
{
    public enum AmbientMode
    {
        Unknown,
        On,
        Off
    }
}
