/*
 * Small-device counterparts of the medium constants; only one class is chosen, by IsSmallDevice,
 * and its fields overwrite the same "Wellbeing."-prefixed keys.
 */
using Xamarin.Forms;

namespace Component.Wellbeing.NormeVan.Forms.Resources
{
	internal class SmallDeviceConstants
    {
		/// <summary>
		/// Horizontal padding doubles to 10 while font sizes shrink.
		/// </summary>
		internal static readonly Thickness ActivityTileYesterdayLabelPadding = new Thickness(10, 2);
		internal static readonly Thickness NormeVanErrorMargin = new Thickness(5);

		internal const double DefaultFontSize = 12;
		internal const double SmallFontSize = 10;
		internal const double MediumFontSize = 14;
		internal const double HeaderFontSize = 16;
		internal const double LargerFontSize = 17;
		internal const double LargeFontSize = 18;
		internal const double ExtraLargeFontSize = 20;
		internal const double DailyValueFontSize = 30;
		internal const double ActivityTileIconFontSize = 100;
		internal const double TileHeightRequest = 130;
		internal const double TalkTimeHeightRequest = 210;
		internal const double MenuTileHeightRequest = 130;
		/// <summary>
		/// Same 280 as medium; history height does not scale.
		/// </summary>
		internal const double HistoryHeightRequest = 280;
		/// <summary>
		/// Pickers and switches are shrunk to 60% of their normal size.
		/// </summary>
		internal const double PickerSwitchScale = 0.6;
		internal const double SmallerIconSize = 20;
		internal const double DefaultIconSize = 25;
    }
}
