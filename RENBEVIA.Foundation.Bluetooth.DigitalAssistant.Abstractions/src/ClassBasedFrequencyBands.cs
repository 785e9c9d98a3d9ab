/*
 * Names eight class-based frequency bands, Band01 to Band08 at 1 to 8, with None at zero.
 */
namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant
{
    public enum ClassBasedFrequencyBands
    {
        None = 0,
        Band01 = 1,
        Band02 = 2,
        Band03 = 3,
        Band04 = 4,
        Band05 = 5,
        Band06 = 6,
        Band07 = 7,
        Band08 = 8
    }
}
