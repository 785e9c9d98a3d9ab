/*
 * Same members and numbers as OvdStrength: Set1 to Set8, with None at zero.
 */
namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant
{
    public enum OwnVoiceDetectionStrength
    {
        None = 0,
        Set1 = 1,
        Set2 = 2,
        Set3 = 3,
        Set4 = 4,
        Set5 = 5,
        Set6 = 6,
        Set7 = 7,
        Set8 = 8
    }
}
