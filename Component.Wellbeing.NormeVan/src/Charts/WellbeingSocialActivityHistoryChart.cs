using System.Globalization;
using Component.Contracts;
using Component.Wellbeing.NormeVan.Interfaces;

namespace Component.Wellbeing.NormeVan.Charts
{
    /// <summary>
    /// Social activity history: one bar per slot, its height the social level, with the level
    /// (0 to MaxValue) on the value axis.
    /// </summary>
    public class WellbeingSocialActivityHistoryChart : WellbeingBaseChart
    {
        public WellbeingSocialActivityHistoryChart(double deviceDensity, bool isSmallDevice,
            ILocalizationService localizationService, IColorRepository colorRepository,
            IDateTimeProvider dateTimeProvider, ICultureInfoService cultureInfoService, IFallbackFontProvider fallbackFontProvider) :
            base(deviceDensity, isSmallDevice, localizationService, colorRepository, dateTimeProvider, cultureInfoService, fallbackFontProvider)
        {
        }

        protected override string FormatAxisValue(int value) => value.ToString(CultureInfo.InvariantCulture);
    }
}
