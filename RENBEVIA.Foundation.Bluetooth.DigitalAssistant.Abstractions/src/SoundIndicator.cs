/*
 * Byte-sized; On and Off alias Beep and NoBeep, so On is zero.
 */
namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant
{
    public enum SoundIndicator : byte
    {
        Beep = 0,
        NoBeep = 1,
        On = Beep,
        Off = NoBeep
    }
}
