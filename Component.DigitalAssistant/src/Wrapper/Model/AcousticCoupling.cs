/*
 * Holds the ear hook, ear mold and vent of a device as strings.
 */
namespace Component.DigitalAssistant.Wrapper.Model
{
    public class AcousticCoupling
    {
        public string EarHook { get; set; }
        public string EarMold { get; set; }
        public string Vent { get; set; }
    }
}
