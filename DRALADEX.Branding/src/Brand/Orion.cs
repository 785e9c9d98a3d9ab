/*
 * Defines the Orion brand: colors, feature switches, identifiers, metadata links and sign-in
 * settings that the branding framework reads through the AbstractBrand overrides. Each overridden
 * property builds a new dictionary or object on every read, so a caller that edits one result does
 * not change the next read. Two values are handed out as the same instances each time: the
 * telecare id set and the shared sales mail dictionary. The active brand provider and the
 * sub-brand service create this class through its parameterless constructor, so that constructor
 * must stay.
 */
using System.Collections.Generic;
using Component.Branding;
using Component.Branding.Constants;
using Component.Branding.Enums;
using DRALADEX.Branding.Constant;
using DRALADEX.Branding.Enum;
using Enums = Component.Branding.Enums;

namespace DRALADEX.Branding.Brand
{
    public class Orion : AbstractBrand
    {
        /// <summary>
        /// Each scope becomes the single entry of an Adb2CConfiguration's Scopes array below:
        /// production for the "Production" entry, staging for "Testing" and "Development".
        /// </summary>
        private static readonly string ProductionScope = "https://apptenant.example/PRODUCTION_API_ID/easyfit.mobileapi.user";
        private static readonly string StagingScope = "https://apptenantstaging.example/STAGING_API_ID/easyfit.mobileapi.user";

        /// <summary>
        /// ContactUsUrl has the same value as ExtenalUrlConstantKeys.CustomerServiceUrl, yet
        /// MetaData publishes both, under different keys.
        /// </summary>
        private static readonly string PrivacyPolicyandTermsConditionUrl = "https://account.brand-one.example/tos_pp?client_id=ACCOUNT_CLIENT_ID&country_code=US&lang=en-US#page-top";
        private static readonly string ContactUsUrl = "https://www.brand-one.example/hearing-support-contact";
        private static readonly string AdditionalInfoUrl = "https://www.brand-one.example/hearing-howtosignup";

        /// <summary>
        /// PrimaryAppColor fills the Blue, VibeDark, VibeMedium and MetaBlue entries, and RedOrange
        /// fills OrangeRed; SettingsFrameColor, DarkPrimary and PasscodeLabelColor repeat the same
        /// hex as literals, so changing this field alone does not change them.
        /// </summary>
        private static readonly string PrimaryAppColor = "#4A322B";
        private static readonly string RedOrange = "#322b29";
        private static readonly string White = "#FFFFFF";

        /// <summary>
        /// Holds only Orion's own display id; MetaData hands out this same set instance on every
        /// read of one Orion object.
        /// </summary>
        private readonly HashSet<BrandDisplayId> _telecareBrandDisplayIds = new HashSet<BrandDisplayId>(){
            BrandDisplayId.Orion
        };
        public Orion()
        {

        }

        /// <summary>
        /// Keys are ColorName member names from ToString(), e.g. ColorName.Blue gives "Blue", so
        /// renaming a member changes its key. The initializer calls Add, so a repeated key throws
        /// ArgumentException on every read.
        /// </summary>
        public override IDictionary<string, string> Colors =>
         new Dictionary<string, string>() {
            {Enums.ColorName.SettingsFrameColor.ToString(),"#4A322B"},
            {Enums.ColorName.DisableText.ToString(),"#8F8F8F"},
            {Enums.ColorName.Black.ToString(),ColorConstant.BLACK},
            {Enums.ColorName.White.ToString(),White},
            {Enums.ColorName.Blue.ToString(),PrimaryAppColor},
		        {Enums.ColorName.Gray.ToString(),"#f1f1f0"},
            {Enums.ColorName.DarkPrimary.ToString(),"#4A322B"},
            {Enums.ColorName.LightPrimary.ToString(),"#6F6F6E"},
            {Enums.ColorName.BLUE_INK.ToString(),"#333333"},
            {Enums.ColorName.PrimaryGray.ToString(),"#534C46"},
            {Enums.ColorName.GrayLine.ToString(),"#000000"},
            {Enums.ColorName.VibeDark.ToString(),PrimaryAppColor},
            {Enums.ColorName.BackgroundColor.ToString(),White},
            {Enums.ColorName.VibeMedium.ToString(),PrimaryAppColor},
            {Enums.ColorName.OrangeRed.ToString(),RedOrange},
            {Enums.ColorName.BlackText.ToString(),"#000000"},
            {Enums.ColorName.ViewColor.ToString(),"#FFFAF5"},
            {Enums.ColorName.BorderColor.ToString(),"#534C46"},
            {Enums.ColorName.TransparentBlackColor.ToString(),White},
            {Enums.ColorName.WhiteText.ToString(),White},
            {Enums.ColorName.PasscodeLabelColor.ToString(),"#4A322B"},
            {Enums.ColorName.WarningText.ToString(),"#FFFFFF"},
            {Enums.ColorName.MetaGray.ToString(),"#8C8C8C"},
            {Enums.ColorName.MetaBlue.ToString(),PrimaryAppColor}

    };
        /// <summary>
        /// "Logout" and "LoginWithEmbeddedWebView" are literals with no constant in
        /// ToggleFeatureConstantKeys, so readers must match that spelling. Unlike Vibe, Orion sets
        /// OrionLogin and DisableEnvSelection and turns CeMarking off.
        /// </summary>
        public override IDictionary<string, bool> ToggleFeatures => new Dictionary<string, bool>() {
            {ToggleFeatureConstantKeys.IsRunDevice,true},
            {ToggleFeatureConstantKeys.UserCanDecoupleVolumeSlider,true},
           { ToggleFeatureConstantKeys.IsSoundBalanceEnabled,true},
            {ToggleFeatureConstantKeys.CeMarking,false},
            {ToggleFeatureConstantKeys.OrionLogin,true},
            {ToggleFeatureConstantKeys.BluetoothPairing,true},
            {ToggleFeatureConstantKeys.ShowSetupSelectionPage,true},
            {ToggleFeatureConstantKeys.DeleteUserAccount,true},
            {ToggleFeatureConstantKeys.HandsFree,false},
            {"Logout",false},
            {"LoginWithEmbeddedWebView",false},
            {ToggleFeatureConstantKeys.CallControl,true},
            {ToggleFeatureConstantKeys.DisableEnvSelection,true}
    };

        /// <summary>
        /// BrandIdentifier equals Vibe's (SiemensVibe, 15), so Orion is told apart by DisplayId
        /// 1002 and AppRecord 9.
        /// </summary>
        public override BrandInfo BrandInfo => new BrandInfo
        {
            BrandIdentifier = (int)EnumBrand.SiemensVibe,
            DisplayId = (int)BrandDisplayId.Orion,
            AppRecord = (int)AppRecord.Orion,
        };

        /// <summary>
        /// Values have mixed types, so readers cast them: URL strings, a HashSet of display ids,
        /// ImmutableDictionary tables keyed by OrionDeviceType, and a wellbeing object built with
        /// the Modern theme on each read. SalesMarketMailIds is
        /// SalesMarketEmailldConstant.EmaildList itself, not a copy, so a write to it changes the
        /// table for every brand that shares it.
        /// </summary>
        public override IDictionary<string, object> MetaData => new Dictionary<string, object>()
        {
            {MetaDataConstantKeys.RateTheAppiOSId,"id0000000000"},
            {MetaDataConstantKeys.TelecareBrandDisplayIds, _telecareBrandDisplayIds},
            {MetaDataConstantKeys.PrivacyPolicyTermsConditionUrl,PrivacyPolicyandTermsConditionUrl},
            {MetaDataConstantKeys.ContactUsUrl,ContactUsUrl},
            {MetaDataConstantKeys.SalesMarketMailIds,SalesMarketEmailldConstant.EmaildList},
            {StringConstant.AdditionalInfoUrl,AdditionalInfoUrl},
            {MetaDataConstantKeys.InitialSurveyUrlList, ExtenalUrlConstantKeys.InitialSurveyUrlList},
            {MetaDataConstantKeys.FeedbackUrlList, ExtenalUrlConstantKeys.FeedbackUrlList},
            {MetaDataConstantKeys.CustomerServiceUrl, ExtenalUrlConstantKeys.CustomerServiceUrl},
            {MetaDataConstantKeys.HelpGuideUrl, ExtenalUrlConstantKeys.HelpGuideUrl},
            {MetaDataConstantKeys.CommunityUrl, ExtenalUrlConstantKeys.CommunityUrl},
            {MetaDataConstantKeys.WellbeingFeatureRequirements, WellbeingFeatureRequirementsConstant.Create(Component.Wellbeing.Abstractions.Models.Theme.Modern)}
            };

        /// <summary>
        /// Keyed by "Production", "Testing" and "Development" with the default case-sensitive
        /// comparer. Testing and Development carry identical staging values; only Production uses
        /// the production client, tenant and scope. All three share the sign-in policy, keychain
        /// group and claim key names.
        /// </summary>
        public override IDictionary<string,Adb2CConfiguration> Adb2CConfigurations  => 
            new Dictionary<string,Adb2CConfiguration>()
            {
                {
                    "Production", 
                    new Adb2CConfiguration
                    {
                        ClientId = "PRODUCTION_CLIENT_ID",
                        TenantName = "apptenant",
                        TenantId = "apptenant.example",
                        SignInPolicy = "B2C_1A_ORI1_SUSI_1",
                        IntroductionImage = "introductionimage.svg",
                        IntroductionLogo = "",
                        IosKeychainSecurityGroups = "example.partner.hearingcontrol",
                        Scopes = new [] {ProductionScope},
                        IsLoginRequiredToDeleteAccount = true,
                        UseridClaimKey= "app_identity_userid",
                        EmailIdClaimKey = "app_identity_email",
                        UserFirstNameClaimKey = "app_identity_name"
                    }
                },
                {
                    "Testing",
                    new Adb2CConfiguration
                    {
                        ClientId = "STAGING_CLIENT_ID",
                        TenantName = "apptenantstaging",
                        TenantId = "apptenantstaging.example",
                        SignInPolicy = "B2C_1A_ORI1_SUSI_1",
                        IntroductionImage = "introductionimage.svg",
                        IntroductionLogo = "",
                        IosKeychainSecurityGroups = "example.partner.hearingcontrol",
                        Scopes = new [] {StagingScope},
                        IsLoginRequiredToDeleteAccount = true,
                        UseridClaimKey= "app_identity_userid",
                        EmailIdClaimKey = "app_identity_email",
                        UserFirstNameClaimKey = "app_identity_name"
                    }
                },
                {
                    "Development",
                    new Adb2CConfiguration
                    {
                        ClientId = "STAGING_CLIENT_ID",
                        TenantName = "apptenantstaging",
                        TenantId = "apptenantstaging.example",
                        SignInPolicy = "B2C_1A_ORI1_SUSI_1",
                        IntroductionImage = "introductionimage.svg",
                        IntroductionLogo = "",
                        IosKeychainSecurityGroups = "example.partner.hearingcontrol",
                        Scopes = new [] {StagingScope},
                        IsLoginRequiredToDeleteAccount = true,
                        UseridClaimKey= "app_identity_userid",
                        EmailIdClaimKey = "app_identity_email",
                        UserFirstNameClaimKey = "app_identity_name"
                    }   
                }                
            };
    }
}
