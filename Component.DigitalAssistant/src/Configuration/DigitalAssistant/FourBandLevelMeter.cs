/*
 * Levels of a four-band meter, from None (0) to Level04 (4).
 */
namespace Component.DigitalAssistant.Configuration.DigitalAssistant
{
    public enum FourBandLevelMeter
    {
        None = 0,
        Level01 = 1,
        Level02 = 2,
        Level03 = 3,
        Level04 = 4
    }
}
