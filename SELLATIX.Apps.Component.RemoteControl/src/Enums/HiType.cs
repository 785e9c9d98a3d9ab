/*
 * Lists the HiType kinds; Normal is zero, so default(HiType) is Normal.
 */
namespace SELLATIX.Apps.Component.RemoteControl.Enums
{
    public enum HiType
    {
        Normal,

        Cros,

        BiCros
    }
}
