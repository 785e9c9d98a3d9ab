/*
 * Lists the remote control tabs; Volume is zero, so it is the default.
 */
namespace SELLATIX.Apps.Component.RemoteControl.Enums
{
    public enum Tab
    {
        Volume,
        CrosBiCros,
        Tinnitus,
        SoundBalance,
        Streaming,
        DirectionalHearing
    }
}
