namespace SELLATIX.Apps.Component.PairingIdSync.Model
{
    /// <summary>
    /// One hearing instrument: its model, its ARC pairing and its platform.
    /// </summary>
    public class HiDevice
    {
        public string ModelId { get; set; }

        public string ArcPairing { get; set; }

        public string PlatformId { get; set; }
    }
}
