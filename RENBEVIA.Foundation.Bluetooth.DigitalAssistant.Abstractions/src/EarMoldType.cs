/*
 * Names the ear mold choices held in the context DTO's AcpEarMold property; a newly constructed
 * DTO reads None because its constructor leaves that property unset.
 */
namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant
{
    /// <summary>
    /// Ear mold types; None (0) and Undefined (1) are distinct values.
    /// </summary>
    public enum EarMoldType
    {
        None = 0,
        Undefined = 1,
        /// <summary>
        /// This value is distinct from None (0), so a check against None does not match it.
        /// </summary>
        EarMoldNone = 2,
        EarMoldShort = 3,
        EarMoldLong = 4,
        ClicMoldShort = 5,
        RicSClicmoldLong = 6,
        RicMClicmoldLong = 7,
        RicPClicmoldLong = 8,
        EarMoldSPLong = 9,
        EarMoldDic = 10,
        CRTough = 11,
        RicManipulator = 12,
        Shape1 = 13,
        Shape2 = 14,
        Simple = 15,
        CToneHole = 16
    }
}
