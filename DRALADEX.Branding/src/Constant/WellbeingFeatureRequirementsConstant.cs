using Component.Wellbeing.Abstractions.Models;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using HearingAidBrand = RENBEVIA.Foundation.Shared.Abstractions.Models.Brand;

namespace DRALADEX.Branding.Constant
{
    /// <summary>
    /// What wellbeing asks of the hearing aids for the brands of this app: both sides connected,
    /// hearing aids of the brand identifier both brands use, platform V04 or newer with a motion
    /// sensor and firmware 1.0 or newer. Each call builds a new set of requirements.
    /// </summary>
    public static class WellbeingFeatureRequirementsConstant
    {
        public static WellbeingFeatureRequirements Create(Theme theme) => new WellbeingFeatureRequirements
        {
            Theme = theme,
            MinimumPlatform = Platform.V04,
            MotionSensor = true,
            MinimumFirmwareVersion = new System.Version(1, 0),
            LoginRequired = true,
            IsDataReadoutProgressAvailable = true,
            IsDistanceAndCalorieTrackingAvailable = true,
            SupportedBrandsIds = { HearingAidBrand.SiemensVibe },
        };
    }
}
