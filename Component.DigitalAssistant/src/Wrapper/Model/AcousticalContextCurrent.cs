/*
 * Holds the current acoustic readings. The nullable ints leave a missing reading null instead of
 * 0, and the level meter maps each FourBandLevelMeter value to an int. Classes holds six nullable
 * class values.
 */
using System.Collections.Generic;
using Component.DigitalAssistant.Configuration.DigitalAssistant;

namespace Component.DigitalAssistant.Wrapper.Model
{
    public class AcousticalContextCurrent
    {
        public Classes Classes { get; set; }
        public int? MeanLevel { get; set; }
        public int? WindActivity { get; set; }
        public int? SignalToNoiseRatio { get; set; }
        public IDictionary<FourBandLevelMeter, int> LevelMeter4Channel { get; set; }
    }

    public class Classes
    {
        public int? Class1 { get; set; }
        public int? Class2 { get; set; }
        public int? Class3 { get; set; }
        public int? Class4 { get; set; }
        public int? Class5 { get; set; }
        public int? Class6 { get; set; }
    }
}
