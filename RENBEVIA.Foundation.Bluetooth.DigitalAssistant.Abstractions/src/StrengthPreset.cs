/*
 * Strength steps Step01 to Step15 at 1 to 15, with None at zero; matches
 * NaturalFocusStrengthPreset number for number.
 */
namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant
{
    public enum StrengthPreset
    {
        None = 0,
        Step01 = 1,
        Step02 = 2,
        Step03 = 3,
        Step04 = 4,
        Step05 = 5,
        Step06 = 6,
        Step07 = 7,
        Step08 = 8,
        Step09 = 9,
        Step10 = 10,
        Step11 = 11,
        Step12 = 12,
        Step13 = 13,
        Step14 = 14,
        Step15 = 15
    }
}
