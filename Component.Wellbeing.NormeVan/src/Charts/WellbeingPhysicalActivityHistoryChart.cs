/*
 * Draws the physical-activity history as pairs of bars: each slot holds an Entries bar on the left
 * and a FastMovementEntries bar on the right. DrawContent runs the base layout, computes a second
 * point set for the fast-movement series into _fastMovementEntryPoints, then draws the grouped
 * bars, labels and axes. The second series uses the first series' slot geometry and value scale,
 * so both bars in a slot are measured against the same axis.
 */
using System;
using Component.Contracts;
using Component.Wellbeing.NormeVan.Interfaces;
using Component.Wellbeing.Contracts.Models;
using Microcharts;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SkiaSharp;

namespace Component.Wellbeing.NormeVan.Charts
{
    public class WellbeingPhysicalActivityHistoryChart : WellbeingBaseChart
    {
        /// <summary>
        /// Filled by DrawContent and read by DrawGroupedBars, so it must be set in the same pass
        /// before the bars are drawn.
        /// </summary>
        private SKPoint[] _fastMovementEntryPoints;

        /// <summary>
        /// Must be set before drawing; a null value makes the LINQ Count call throw. Its items are
        /// paired with the main entries by position.
        /// </summary>
        public IEnumerable<Entry> FastMovementEntries { get; set; }

        public WellbeingPhysicalActivityHistoryChart(double deviceDensity, bool isSmallDevice,
            ILocalizationService localizationService, IColorRepository colorRepository,
            IDateTimeProvider dateTimeProvider, ICultureInfoService cultureInfoService, IFallbackFontProvider fallbackFontProvider) :
            base(deviceDensity, isSmallDevice, localizationService, colorRepository, dateTimeProvider, cultureInfoService, fallbackFontProvider)
        {
        }

        public override async Task Initialize()
        {
            await base.Initialize();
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

                // Must run before DrawGroupedBars, which reads the field it fills.
                _fastMovementEntryPoints = CalculateFastMovementEntryPoints(itemSize, width, y);

                DrawGroupedBars(canvas, points, itemSize, y);

                DrawFooter(canvas, valueLabels, valueLabelSizes, points, itemSize, height, footerHeight);

                DrawGraphInfo(canvas, width, y);
            }
        }

        protected void DrawGroupedBars(SKCanvas canvas, SKPoint[] points, SKSize itemSize, float origin)
        {
            if (points.Length == 0)
                return;

            // Passing true draws the main series in each slot's left half.
            DrawBars(canvas, points, itemSize, origin, true);

            // As in DrawBars, the last fast-movement entry gets no bar.
            for (var i = 0; i < FastMovementEntries.Count() - 1; i++)
            {
                var entry = FastMovementEntries.ElementAt(i);
                var point = _fastMovementEntryPoints[i];

                var y = Math.Min(origin, point.Y);
                var y1 = Math.Abs(origin - point.Y) > MinBarHeight ? Math.Abs(origin - point.Y) : 0;
                var barRect = new SKRoundRect();
                // Starts 2 pixels right of the slot centre and is half a slot minus 2 wide,
                // mirroring the left bar with a 4-pixel gap between them.
                barRect.SetNinePatch(SKRect.Create(point.X + 2, y, itemSize.Width / 2 - 2, y1), itemSize.Width / 2, itemSize.Width / 2, itemSize.Width / 2, 0);

                using (var paint = new SKPaint
                {
                    Style = SKPaintStyle.Fill,
                    Color = entry.Color,
                    IsAntialias = true
                })
                {
                    canvas.DrawRoundRect(barRect, paint);
                }
            }
        }

        private SKPoint[] CalculateFastMovementEntryPoints(SKSize itemSize, int width, float origin)
        {
            var points = new List<SKPoint>();

            // The slot count comes from Entries, not FastMovementEntries, so both series share the
            // same centring. It uses Margin where CalculatePoints uses HorizontalMargin; the
            // constructor sets the two to the same value.
            var entriesWidth = Margin + (itemSize.Width / 2) +
                               (Entries.Count() - 1) * (itemSize.Width + Margin);

            var margin = width - entriesWidth;

            if (CurrentHistorySelection == HistoricPeriod.LastTwelveMonths)
                margin = 0;

            for (var i = 0; i < FastMovementEntries.Count(); i++)
            {
                var entry = FastMovementEntries.ElementAt(i);

                // Same centre formula as CalculatePoints, so fast-movement point i has the same x
                // as main point i.
                var barCategoryCentreXPosition = ((margin / 2) + HorizontalMargin + (itemSize.Width / 2)) + (i * (itemSize.Width + Margin));

                var entryYValue = HeaderHeight + ((1 - AnimationProgress) * (origin - HeaderHeight) + (MaxValue - entry.Value) / ValueRange * itemSize.Height * AnimationProgress);

                var point = new SKPoint(barCategoryCentreXPosition, entryYValue);

                points.Add(point);
            }

            return points.ToArray();
        }
    }
}
