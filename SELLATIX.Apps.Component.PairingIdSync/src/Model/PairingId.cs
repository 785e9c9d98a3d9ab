namespace SELLATIX.Apps.Component.PairingIdSync.Model
{
    /// <summary>
    /// The acoustic remote control (ARC) pairing of this app with the user's hearing instruments,
    /// created once on the phone and sent to the backend.
    /// </summary>
    public class PairingId
    {
        public string ArcPairing { get; set; }
    }
}
