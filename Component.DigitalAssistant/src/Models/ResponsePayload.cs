/*
 * Holds a response's untyped backend state and the optional setting changes it proposes.
 */
namespace Component.DigitalAssistant.Models
{
    public sealed class ResponsePayload
    {
        public object BackendState { get; set; }
        public string OwnVoiceStrength { get; set; }
        public string NaturalFocusStrength { get; set; }
        public ClassBasedFrequencyOffset OffsetCr1 { get; set; }
        public ClassBasedFrequencyOffset OffsetCr2 { get; set; }
        public ClassBasedFrequencyOffset OffsetGain { get; set; }
        public Sbss Sbss { get; set; }

        public bool HasNewSettings()
        {
            // True if any of the six settings is non-null, so only Sbss set gives true and all
            // null gives false; BackendState plays no part.
            return OwnVoiceStrength != null ||
                   NaturalFocusStrength != null ||
                   OffsetCr1 != null ||
                   OffsetCr2 != null ||
                   OffsetGain != null ||
                   Sbss != null;
        }
    }
}
