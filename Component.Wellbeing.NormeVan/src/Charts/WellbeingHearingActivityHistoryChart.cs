/*
 * Draws the hearing-activity history with the same layout steps as WellbeingBaseChart. The
 * difference is that the bars are painted after the footer labels and the axes, so they lie over
 * the axis lines instead of under them.
 */
using System.Linq;
using Component.Contracts;
using Component.Wellbeing.NormeVan.Interfaces;
using Microcharts;
using SkiaSharp;

namespace Component.Wellbeing.NormeVan.Charts
{
    public class WellbeingHearingActivityHistoryChart : WellbeingBaseChart
    {
        public WellbeingHearingActivityHistoryChart(double deviceDensity, bool isSmallDevice,
            ILocalizationService localizationService, IColorRepository colorRepository,
            IDateTimeProvider dateTimeProvider, ICultureInfoService cultureInfoService, IFallbackFontProvider fallbackFontProvider) :
            base(deviceDensity, isSmallDevice, localizationService, colorRepository, dateTimeProvider, cultureInfoService, fallbackFontProvider)
        {
        }

        public override void DrawContent(SKCanvas canvas, int width, int height)
        {
            if (Entries == null)
            {
                DrawGraphInfo(canvas, width, height - HeaderMinimumMargin);
            }
            else
            {
                SetCurrentSelectedIntervalForDailyGraph();

                var valueLabels = Entries.Select(x => x.Label).ToArray();

                var valueLabelSizes = MeasureLabels(valueLabels);

                var footerHeight = CalculateFooterHeaderHeight(valueLabelSizes, LabelOrientation);

                var itemSize = CalculateItemSize(width, height, footerHeight, HeaderHeight);

                var y = CalculateYOrigin(itemSize.Height, HeaderHeight);

                var points = CalculatePoints(itemSize, width, y);

                DrawFooter(canvas, valueLabels, valueLabelSizes, points, itemSize, height, footerHeight);

                DrawGraphInfo(canvas, width, y);

                // Last in the order, so the bar bases cover the horizontal axis; moving this call
                // before DrawFooter restores the base chart's layering.
                DrawBars(canvas, points, itemSize, y);
            }
        }
    }
}
