/*
 * Lists display ids with non-contiguous values; a brand stores its id as an int in
 * BrandInfo.DisplayId and as the enum in its telecare id set, e.g. Vibe 24 and Orion 1002.
 */
namespace DRALADEX.Branding.Enum
{
    public enum BrandDisplayId
    {
        Signia = 2,
        AudioService = 6,
        Hoerluchs = 8,
        Isma = 9,
        Sensaton = 10,
        Meditrend = 11,
        Oton = 13,
        Rexton = 14,
        AM = 15,
        Costco = 16,
        Specsavers = 17,
        Amplifon = 19,
        NorriVio = 20,
        Mimitakara = 21,
        Afflelou = 23,
        Vibe = 24,
        Audibene = 25,
        HearDotCom = 26,
        OuieZen = 27,
        Optimus = 28,
        Hcs = 29,
        KirklandSignature = 30,
        Audibel = 31,
        Impact = 32,
        Kojrlx = 33,
        Stretta = 36,
        Integration = 998,
        DefaultPrivateLabel = 999,
        Vesuvio = 1001,
        Orion = 1002

    }
}
