/*
 * Holds one integer level per FourBandLevel key. The constructor leaves the dictionary empty, so
 * reading a band before adding it throws.
 */
using System.Collections.Generic;
using FourBandLevel = Component.DigitalAssistant.Configuration.DigitalAssistant.FourBandLevelMeter;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant
{
    public class FourBandLevelMeter
    {
        public IDictionary<FourBandLevel, int> FourBandLevels { get; set; }

        public FourBandLevelMeter()
        {
            this.FourBandLevels = new Dictionary<FourBandLevel, int>();
        }
    }
}
