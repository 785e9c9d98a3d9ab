namespace Component.DigitalAssistant.Models
{
    /// <summary>
    /// The hearing-aid settings the assistant changes. A null member leaves that setting unchanged
    /// on the device.
    /// </summary>
    public class ActorSettings
    {
        public ClassBasedFrequencyOffset CBFS_GainOffsets { get; set; }
        public ClassBasedFrequencyOffset CBFS_CR1Offsets { get; set; }
        public ClassBasedFrequencyOffset CBFS_CR2Offsets { get; set; }

        /// <summary>
        /// Name or number of an own voice strength (None, Set1 to Set8).
        /// </summary>
        public string OwnVoiceStrength { get; set; }

        /// <summary>
        /// Name or number of a natural focus strength preset (Step01 to Step15).
        /// </summary>
        public string NaturalFocusStrength { get; set; }

        public Sbss Sbss { get; set; }
    }
}
