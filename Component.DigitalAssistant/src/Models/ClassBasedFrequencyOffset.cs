using System.Collections.Generic;

namespace Component.DigitalAssistant.Models
{
    /// <summary>
    /// Offsets per sound class, each keyed by band (Band01 to Band08) in device band order.
    /// </summary>
    public class ClassBasedFrequencyOffset
    {
        public Dictionary<string, int> Relax { get; set; }
        public Dictionary<string, int> Challenging { get; set; }
        public Dictionary<string, int> Music { get; set; }
        public Dictionary<string, int> Car { get; set; }
    }
}
