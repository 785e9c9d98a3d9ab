/*
 * Receiver type presets. Most sized presets come in Right and Left pairs on neighbouring numbers.
 */
namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant
{
    public enum ReceiverTypePreset
    {
        None = 0,
        Short = 1,
        S_Right = 2,
        S_Left = 3,
        M_Right = 4,
        M_Left = 5,
        P_Right = 6,
        P_Left = 7,
        S_4G_Right = 8,
        S_4G_Left = 9,
        M_4G_Right = 10,
        M_4G_Left = 11,
        P_4G_Right = 12,
        P_4G_Left = 13,
        Blocked = 14,
        NoModule = 15,
        NotKnown = 16,
        /// <summary>
        /// From 2 to 13 Right is even, but after 14 to 16 Right becomes odd, so parity cannot tell
        /// the side.
        /// </summary>
        HP_Right = 17,
        HP_Left = 18,

        M2_Right = 19,
        M2_Left = 20,

        Reserved11_Right = 21,
        Reserved12_Left = 22,
        Reserved13_Right = 23,
        Reserved14_Left = 24
    }
}
