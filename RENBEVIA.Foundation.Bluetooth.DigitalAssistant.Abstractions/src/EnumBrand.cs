/*
 * Brand carried in the context DTO's BrandIdentifier. Brivivia is zero, so a never-set field reads
 * as Brivivia, not as Unknown or Invalid.
 */
namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant
{
    public enum EnumBrand
    {
        Brivivia = 0,
        Connexx = 1,
        Midanex = 2,
        AudioService = 3,
        BriviviaMf = 4,
        TalveRex = 5,
        ConnexxMf = 6,
        Jalledex = 7,
        SyleVo = 8,
        Drameza = 9,
        Alreza = 10,
        MiracleMf = 11,
        Quabevio = 12,
        Melsalia = 13,
        Test = 14,
        SiemensVibe = 15,
        Invalid = 16,
        Unknown = 17,
        WhiteLabel = 18,
        Telravio = 19,
        ViO = 20,
        NorriVio = 21,
        BriraBex = 22,
        Obroto = 23,
        Sympatico = 24,
        Optimus = 25,
        Dorridor = 26,
        DraveNia = 27,
        /// <summary>
        /// Values run without gaps from 0 to 27 and then jump to 32, so 28 to 31 cast from a raw
        /// number have no name.
        /// </summary>
        Neutral = 32
    }
}
