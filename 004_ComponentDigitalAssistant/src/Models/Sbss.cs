using System.Collections.Generic;

namespace Component.DigitalAssistant.Models
{
    /// <summary>
    /// Streaming settings: near-end listening enhancement and, per streamed source, the microphone
    /// attenuation and the gain offsets. A null member leaves that setting unchanged.
    /// </summary>
    public class Sbss
    {
        public bool? NearEndListeningEnhancementUserDisable { get; set; }
        public SbssStreamingSettings Audio { get; set; }
        public SbssStreamingSettings Telephone { get; set; }
        public SbssStreamingSettings TV { get; set; }
    }

    /// <summary>
    /// The settings of one streamed source. The numbers are the device's step values: the enable
    /// step (On 0, Off 1) and the attenuation step.
    /// </summary>
    public class SbssStreamingSettings
    {
        public int? MicAttenuationEnable { get; set; }
        public int? MicAttenuation { get; set; }
        public IEnumerable<uint> GainOffsets { get; set; }
    }
}
