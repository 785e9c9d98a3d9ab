/*
 * Defines the Vibe brand settings read through the AbstractBrand overrides: colors, feature
 * switches, identifiers, a reduced metadata set and its own copy of the sales mail table. The
 * constructor builds that copy once per instance, and MetaData returns that same dictionary on
 * every read, while the other properties are rebuilt on each access.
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
    public class Vibe : AbstractBrand
    {
        /// <summary>
        /// Holds a copy of the shared static dictionary with this brand's addresses.
        /// </summary>
        private readonly IDictionary<string, string> _emailId;
        /// <summary>
        /// Contains only Vibe's display id, published under TelecareBrandDisplayIds.
        /// </summary>
        private readonly HashSet<BrandDisplayId> _telecareBrandDisplayIds = new HashSet<BrandDisplayId>(){
            BrandDisplayId.Vibe
        };
        public Vibe()
        {
            // Writing through this field changes only this brand's copy of
            // SalesMarketEmailldConstant.EmaildList; other brands keep the shared addresses.
            _emailId = new Dictionary<string, string>(SalesMarketEmailldConstant.EmaildList);
            // The indexer replaces the copied JP and US values; every other code, e.g. "DE", keeps
            // the shared address.
            _emailId["JP"] = "support-jp@brand-two.example";
            _emailId["US"] = "support@brand-two.example";
        }

        /// <summary>
        /// Unlike Orion, there are no BorderColor or TransparentBlackColor entries, and WhiteText
        /// maps to #6F6F6E, the LightPrimary value, not #FFFFFF. The $"..." literals have no
        /// placeholders, so they equal plain strings.
        /// </summary>
        public override IDictionary<string, string> Colors =>
         new Dictionary<string, string>() {
            {Enums.ColorName.SettingsFrameColor.ToString(),$"#6FADC9"},
            {Enums.ColorName.DisableText.ToString(),$"#CACACA"},
            {Enums.ColorName.Black.ToString(),ColorConstant.BLACK},
            {Enums.ColorName.White.ToString(),"#FFFFFF"},
            {Enums.ColorName.Blue.ToString(),"#00B4BC"},
            {Enums.ColorName.Gray.ToString(),"#FFFFFF"},
            {Enums.ColorName.DarkPrimary.ToString(),"#00B4BC"},
            {Enums.ColorName.LightPrimary.ToString(),$"#6F6F6E"},
            {Enums.ColorName.BLUE_INK.ToString(),$"#333333"},
            {Enums.ColorName.PrimaryGray.ToString(),"#C1C1C1"},
            {Enums.ColorName.GrayLine.ToString(),"#000000"},
            {Enums.ColorName.VibeDark.ToString(),"#00B4BC"},
            {Enums.ColorName.BackgroundColor.ToString(),"#FFFFFF"},
            {Enums.ColorName.VibeMedium.ToString(),"#00B4BC"},
            {Enums.ColorName.OrangeRed.ToString(),"#00B4BC"},
            {Enums.ColorName.BlackText.ToString(),"#000000"},
            {Enums.ColorName.ViewColor.ToString(),"#FFFFFF"},
            {Enums.ColorName.WhiteText.ToString(),$"#6F6F6E"},
            {Enums.ColorName.PasscodeLabelColor.ToString(),"#00B4BC"},
            {Enums.ColorName.WarningText.ToString(),"#FFFFFF"},
            {Enums.ColorName.MetaGray.ToString(),"#8C8C8C"},
            {Enums.ColorName.MetaBlue.ToString(),"#00B4BC"}
    };
        /// <summary>
        /// Compared with Orion, sets VibeLogin and UserGuide instead of OrionLogin and
        /// DisableEnvSelection, and turns CeMarking and LoginWithEmbeddedWebView on.
        /// </summary>
        public override IDictionary<string, bool> ToggleFeatures => new Dictionary<string, bool>() {
            {ToggleFeatureConstantKeys.IsRunDevice,true},
            {ToggleFeatureConstantKeys.UserCanDecoupleVolumeSlider,true},
            {ToggleFeatureConstantKeys.IsSoundBalanceEnabled,true},
            {ToggleFeatureConstantKeys.CeMarking,true},
            {ToggleFeatureConstantKeys.VibeLogin,true},
            {ToggleFeatureConstantKeys.BluetoothPairing,true},
            {ToggleFeatureConstantKeys.ShowSetupSelectionPage,true},
            {ToggleFeatureConstantKeys.DeleteUserAccount,true},
            {ToggleFeatureConstantKeys.HandsFree,false},
            {"Logout",false},
            {"LoginWithEmbeddedWebView",true},
            {ToggleFeatureConstantKeys.CallControl,true},
            {ToggleFeatureConstantKeys.UserGuide,true}
    };

        /// <summary>
        /// Shares BrandIdentifier 15 with Orion; DisplayId 24 and AppRecord 2 identify Vibe.
        /// </summary>
        public override BrandInfo BrandInfo => new BrandInfo
        {
            BrandIdentifier = (int)EnumBrand.SiemensVibe,
            DisplayId = (int)BrandDisplayId.Vibe,
            AppRecord = (int)AppRecord.Vibe,
        };

        /// <summary>
        /// Survey, support and privacy links are not present for this brand.
        /// </summary>
        public override IDictionary<string, object> MetaData => new Dictionary<string, object>()
        {
            {MetaDataConstantKeys.RateTheAppiOSId,"id0000000001"},
            {MetaDataConstantKeys.TelecareBrandDisplayIds, _telecareBrandDisplayIds},
            {MetaDataConstantKeys.SalesMarketMailIds,_emailId},
            {MetaDataConstantKeys.WellbeingFeatureRequirements, WellbeingFeatureRequirementsConstant.Create(Component.Wellbeing.Abstractions.Models.Theme.Flat)}
        };
    }
}
