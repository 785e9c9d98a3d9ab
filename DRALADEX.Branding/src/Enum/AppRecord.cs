/*
 * Numbers the apps; a brand casts its member to int for BrandInfo.AppRecord, e.g. Orion as 9 and
 * Vibe as 2.
 */
using System;

namespace DRALADEX.Branding.Enum
{
    public enum AppRecord
    {
        Signia = 0,
        Rexton = 1,
        Vibe = 2,
        Audibene = 3,
        HearDotCom = 4,
        PrivateLabel = 5,
        AudioService = 6,
        Integration = 7,
        NorriVio = 8,
        Orion = 9
    }
}
