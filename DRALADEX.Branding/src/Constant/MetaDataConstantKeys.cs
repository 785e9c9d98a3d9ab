/*
 * Names the keys of a brand's MetaData dictionary; most values equal their own field names, and
 * writers and readers must use the same strings.
 */
namespace DRALADEX.Branding.Constant
{
    public static class MetaDataConstantKeys
    {
        // Api
        public static readonly string IsFeatureAvailable = "IsFeatureAvailable";
        public static readonly string MinimumPlatformRequired = "MinimumPlatformRequired";
        public static readonly string IsMotionSensorRequired = "IsMotionSensorRequired";
        public static readonly string IsMultipleBrandsSupported = "IsMultipleBrandsSupported";
        /// <summary>
        /// Orion and Vibe both store a WellbeingFeatureRequirementsConstant.Create result under
        /// this key, Orion with the Modern theme and Vibe with Flat.
        /// </summary>
        public static readonly string WellbeingFeatureRequirements = "WellbeingFeatureRequirements";

        // Events
        public static readonly string TelecareBrandDisplayIds = "TelecareBrandDisplayIds";

        // Other
        public static readonly string RateTheAppiOSId = "RateTheAppiOSId";
        public static readonly string IsDefaultBrand = "IsDefaultBrand";
        public static readonly string LogoImageName = "LogoImageName";
        public static readonly string MinimumFirmwareVersionRequired = "MinimumFirmwareVersionRequired";
        /// <summary>
        /// Unlike the other fields, this one holds a URL rather than a key name equal to the field
        /// name.
        /// </summary>
        public static readonly string UserGuideUrl = "https://www.maker-group.example/";
        public static readonly string PrivacyPolicyTermsConditionUrl = "PrivacyPolicyTermsConditionUrl";
        public static readonly string ContactUsUrl = "ContactUsUrl";
        public static readonly string SalesMarketMailIds = "SalesMarketMailIds";
        public static readonly string InitialSurveyUrlList = "InitialSurveyUrlList";
        public static readonly string FeedbackUrlList = "FeedbackUrlList";
        public static readonly string CustomerServiceUrl = "CustomerServiceUrl";
        public static readonly string HelpGuideUrl = "HelpGuideUrl";
        public static readonly string CommunityUrl = "CommunityUrl";
    }
}
