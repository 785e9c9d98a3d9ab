/*
 * Vent and ear-piece types carried in the context DTO's AcpVent. From 9 through 21 each number has
 * two names. ToString on such a value yields only one of them, with no guarantee which. A switch
 * also cannot list both names of a pair.
 */
namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant
{
    public enum VentType
    {
        /// <summary>
        /// Zero is Undefined, so a never-set vent reads as Undefined.
        /// </summary>
        Undefined = 0,
        Vent_0_0mm = 1,
        Vent_0_8mm = 2,
        Vent_1_0mm = 3,
        Vent_1_3mm = 4,
        Vent_1_6mm = 5,
        Vent_2_0mm = 6,
        Vent_2_5mm = 7,
        Vent_3_0mm = 8,
        OpenDome_ITE = 9,
        Vent_Open_v6 = 9,
        ClosedDome_ITE = 10,
        HDOpenDome_BTE = 10,
        DoubleDome_ITE = 11,
        HDSemiOpenDome_TulipDome_BTE = 11,
        SemiOpenDome_TulipDome_ITE = 12,
        HDClosedDome_BTE = 12,
        ClickSleeve_Vented_ITE = 13,
        HDSleeve_Vented_BTE = 13,
        ClickSleeve_UnVented_ITE = 14,
        HDSleeve_UnVented_BTE = 14,
        ClickSleeve_Semi_ITE = 15,
        HDSleeve_xClosed_BTE = 15,
        ClickSleeve_Vented_RIC = 16,
        HDOpenDome_ITE = 16,
        ClickSleeve_UnVented_RIC = 17,
        HDSemiOpenDome_TulipDome_ITE = 17,
        ClickSleeve_Semi_RIC = 18,
        HDClosedDome_ITE = 18,
        OpenTip = 19,
        HDSleeve_Vented_ITE = 19,
        ClosedTip = 20,
        HDSleeve_UnVented_ITE = 20,
        DoubleTip = 21,
        HDSleeve_xClosed_ITE = 21,
        /// <summary>
        /// From here to 29, each number has only one name.
        /// </summary>
        SemiOpenTip_TulipTip = 22,
        OpenDome = 23,
        ClosedDome = 24,
        DoubleDome = 25,
        SemiOpenDome_TulipDome = 26,
        Vent_Open = 27,
        ClickSleeve_Open_ITE = 28,
        ClickSleeve_Open_RIC = 29
    }
}
