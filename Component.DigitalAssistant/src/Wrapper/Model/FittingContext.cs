/*
 * Holds the fitting data: per-channel gains, and a gain limit made of one broadband value plus a
 * sequence of integer offsets.
 */
using System.Collections.Generic;

namespace Component.DigitalAssistant.Wrapper.Model
{
    public class FittingContext
    {
        public IEnumerable<int> ChannelGain { get; set; }
        public GainLimit GainLimit { get; set; }
    }

    public class GainLimit
    {
        public int BroadbandGainLimit { get; set; }
        public IEnumerable<int> GainLimitOffsets { get; set; }
    }
}
