using System.Collections.Generic;

namespace Component.DigitalAssistant.Models
{
    /// <summary>
    /// Streaming settings: near-end listening enhancement and, per streamed source, microphone
    /// attenuation and gain offsets. A null value leaves that setting unchanged.
    /// </summary>
    public class Sbss
    {
        public bool? NearEndListeningEnhancementUserDisable { get; set; }
        public SbssStreamingSettings Audio { get; set; }
        public SbssStreamingSettings Telephone { get; set; }
        public SbssStreamingSettings TV { get; set; }
    }

    public class SbssStreamingSettings
    {
        public int? MicAttenuationEnable { get; set; }
        public int? MicAttenuation { get; set; }
        public IEnumerable<uint> GainOffsets { get; set; }
    }
}
