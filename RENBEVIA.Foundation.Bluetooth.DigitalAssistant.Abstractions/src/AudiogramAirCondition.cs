/*
 * Holds audiogram air-condition values keyed by frequency point. It either takes a ready
 * dictionary as given or builds one from raw values, where each value's position picks its key.
 */
using System.Collections.Generic;
using System.Linq;
using Component.DigitalAssistant.Configuration.Therapy;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant
{
    public class AudiogramAirCondition
    {
        public IDictionary<AirConditionFrequencyPoints, int> AirConditioningValues { get; }

        public AudiogramAirCondition(IDictionary<AirConditionFrequencyPoints, int> airConditioningValues)
        {
            this.AirConditioningValues = airConditioningValues;
        }

        public AudiogramAirCondition(IEnumerable<uint> airConditioningRawValues)
        {
            uint[] rawValues = airConditioningRawValues.ToArray();
            IDictionary<AirConditionFrequencyPoints, int> airConditioningValues = new Dictionary<AirConditionFrequencyPoints, int>();
            for (int i = 0; i < rawValues.Length; i++)
            {
                // Index i maps to point 1 + i, which skips None. For example, raw [20, 35] gives
                // Frequency125Hz = 20 and Frequency250Hz = 35, and a twelfth value gets the
                // unnamed point 12.
                var frequencyPoint = (AirConditionFrequencyPoints)(1 + i);
                var value = rawValues[i];

                // Values above int.MaxValue come out negative when the build does not check
                // arithmetic.
                airConditioningValues.Add(frequencyPoint, (int)value);
            }

            this.AirConditioningValues = airConditioningValues;
        }
    }
}
