namespace SELLATIX.Apps.Component.PairingIdSync.Model
{
    /// <summary>
    /// The user's hearing instruments, one per side, as the setup web app is told of them.
    /// </summary>
    public class HiDeviceInfo
    {
        public HiDevice Left { get; set; }

        public HiDevice Right { get; set; }
    }
}
