namespace Component.DigitalAssistant.Models
{
    /// <summary>
    /// Fitting changes for the hearing aids. Any setting left null means that setting is
    /// unchanged.
    /// </summary>
    public class ActorSettings
    {
        public ClassBasedFrequencyOffset CBFS_GainOffsets { get; set; }
        public ClassBasedFrequencyOffset CBFS_CR1Offsets { get; set; }
        public ClassBasedFrequencyOffset CBFS_CR2Offsets { get; set; }
        public string OwnVoiceStrength { get; set; }
        public string NaturalFocusStrength { get; set; }
        public Sbss Sbss { get; set; }
    }
}
