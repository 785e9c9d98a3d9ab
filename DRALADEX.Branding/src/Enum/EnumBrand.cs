/*
 * Numbers brand identifiers 0 to 27, then Neutral at 32; Orion and Vibe both cast SiemensVibe, 15,
 * into BrandInfo.BrandIdentifier.
 */
namespace DRALADEX.Branding.Enum
{
    public enum EnumBrand
    {
        Signia = 0,
        Connexx = 1,
        Hansaton = 2,
        AudioService = 3,
        SigniaMf = 4,
        AmHearingLimited = 5,
        ConnexxMf = 6,
        Symphonix = 7,
        MiracleEar = 8,
        Rion = 9,
        Costco = 10,
        MiracleMf = 11,
        Hulc = 12,
        Audionova = 13,
        Test = 14,
        SiemensVibe = 15,
        Invalid = 16,
        Unknown = 17,
        WhiteLabel = 18,
        Audibene = 19,
        ViO = 20,
        NorriVio = 21,
        HearCom = 22,
        Soniton = 23,
        Sympatico = 24,
        Optimus = 25,
        Specsavers = 26,
        OuieZen = 27,
        Neutral = 32
    }
}
