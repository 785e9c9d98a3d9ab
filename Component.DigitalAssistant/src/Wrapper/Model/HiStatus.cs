/*
 * StringEnumConverter makes Json.NET serialize StreamingSource as its name, not its number.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Component.DigitalAssistant.Wrapper.Model
{
    public class HiStatus
    {
        [JsonConverter(typeof(StringEnumConverter))]
        public StreamingSource StreamingSource { get; set; }
    }
}
