/*
 * Sizes, font sizes and paddings for devices not reported as small;
 * WellbeingResourceDictionaryLoader reads every field by reflection and publishes it under
 * "Wellbeing." plus the field name.
 */
using Xamarin.Forms;

namespace Component.Wellbeing.NormeVan.Forms.Resources
{
	/// <summary>
	/// Field names must match SmallDeviceConstants, so the same resource keys exist on either
	/// device size.
	/// </summary>
	internal class MediumDeviceConstants
    {
		/// <summary>
		/// Two-value Thickness: 5 left/right, 2 top/bottom.
		/// </summary>
		internal static readonly Thickness ActivityTileYesterdayLabelPadding = new Thickness(5, 2);
		internal static readonly Thickness NormeVanErrorMargin = new Thickness(10);
		internal const double DefaultFontSize = 16;
		internal const double SmallFontSize = 14;
		internal const double MediumFontSize = 18;
		internal const double HeaderFontSize = 20;
		internal const double LargerFontSize = 28;
		internal const double LargeFontSize = 30;
		internal const double ExtraLargeFontSize = 32;
		internal const double DailyValueFontSize = 48;
		internal const double ActivityTileIconFontSize = 130;
		/// <summary>
		/// Becomes "Wellbeing.TileHeightRequest", the tile Frame's height.
		/// </summary>
		internal const double TileHeightRequest = 170;
		internal const double TalkTimeHeightRequest = 230;
		internal const double MenuTileHeightRequest = 170;
		internal const double HistoryHeightRequest = 280;
		/// <summary>
		/// 1.0 keeps pickers and switches at their normal size.
		/// </summary>
		internal const double PickerSwitchScale = 1.0;
        internal const double SmallerIconSize = 22;
        internal const double DefaultIconSize = 30;
    }
}
