/*
 * Holds hearing loss data per side: whether audiogram data exists, and the AudiogramAc values
 * keyed by AirConditionFrequencyPoints.
 */
using System.Collections.Generic;
using Component.DigitalAssistant.Configuration.Therapy;
using Component.DigitalAssistant.Wrapper.Adapter;

namespace Component.DigitalAssistant.Wrapper.Model
{
    public class HearingLoss
    {
        public HearingSystemValue<bool> AudiogramDataAvailable { get; set; }
        public HearingSystemValue<IDictionary<AirConditionFrequencyPoints, int>> AudiogramAc { get; set; }
    }
}
