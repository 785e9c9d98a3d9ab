using Component.Contracts;
using Component.Wellbeing.NormeVan.Interfaces;

namespace Component.Wellbeing.NormeVan.Charts
{
    /// <summary>
    /// Step history: one bar per slot, its height the step count, with the step count on the
    /// value axis.
    /// </summary>
    public class WellbeingStepCounterHistoryChart : WellbeingBaseChart
    {
        public WellbeingStepCounterHistoryChart(double deviceDensity, bool isSmallDevice,
            ILocalizationService localizationService, IColorRepository colorRepository,
            IDateTimeProvider dateTimeProvider, ICultureInfoService cultureInfoService, IFallbackFontProvider fallbackFontProvider) :
            base(deviceDensity, isSmallDevice, localizationService, colorRepository, dateTimeProvider, cultureInfoService, fallbackFontProvider)
        {
        }

        protected override string FormatAxisValue(int value) => $"{value:#,0}";
    }
}
