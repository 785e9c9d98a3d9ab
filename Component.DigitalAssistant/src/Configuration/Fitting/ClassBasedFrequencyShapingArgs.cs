/*
 * Holds arguments for class-based frequency shaping: three offsets (Cr1, Cr2, Gain), plus flags
 * for enabled state and an individual preset.
 */
using Component.DigitalAssistant.Models;

namespace Component.DigitalAssistant.Configuration.Fitting
{
    public class ClassBasedFrequencyShapingArgs
    {
        public ClassBasedFrequencyOffset Cr1 { get; set; }
        public ClassBasedFrequencyOffset Cr2 { get; set; }
        public ClassBasedFrequencyOffset Gain { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsIndividualPresetActive { get; set; }
    }
}
