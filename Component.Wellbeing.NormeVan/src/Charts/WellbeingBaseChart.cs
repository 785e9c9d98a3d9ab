/*
 * Lays out and draws a bar-style history chart on top of Microcharts' PointChart. The constructor
 * turns device density into pixel sizes, and Initialize loads colours and a fallback font.
 * DrawContent then runs a fixed sequence: highlight the current part of the day, measure labels,
 * derive footer height, slot size, the value-axis origin and one point per entry. It finishes by
 * drawing bars, footer labels and finally the axes. The points from CalculatePoints are shared by
 * bar and label drawing so both stay aligned, and subclasses reuse these protected steps in their
 * own DrawContent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Wellbeing.NormeVan.Extensions;
using Component.Wellbeing.NormeVan.Interfaces;
using Component.Wellbeing.Contracts.Models;
using Microcharts;
using SkiaSharp;

namespace Component.Wellbeing.NormeVan.Charts
{
    public class WellbeingBaseChart : PointChart
    {
        /// <summary>
        /// Maps a two-letter language code to a character passed to IFallbackFontProvider; only
        /// these two languages switch the chart's Typeface.
        /// </summary>
        private static readonly Dictionary<string, char> _unsupportedLanguages = new Dictionary<string, char>
        {
            {"ja", '月'},
            {"zh", '周'}

        }; 
        
        public float GraphInfoTextSize { get; set; }

        private const float SmallDeviceYAxisMinimumMarginValue = 24f;
        private const int BigDeviceYAxisMinimumMarginFactor = 22;
        private const int HeaderMinimumMarginFactor = 10;
        private const int MinBarHeightFactor = 4;
        private const int YAxisTextMarginFactor = 2;
        private const int YAxisCrossoverHeightFactor = 20;
        private const int GraphInfoStrokeWidthFactor = 1;
        private const int HeaderHeightFactor = 12;
        private const int FooterMarginFactor = 12;
        private const float SmallDeviceLabelTextSize = 16f;
        private const int BigDeviceLabelTextSizeFactor = 12;
        private const float SmallDeviceMargin = 15f;
        private const int BigDeviceMarginFactor = 10;
        private const float SmallDeviceGraphInfoTextSize = 14f;
        private const int BigDeviceGraphInfoTextSizeFactor = 11;
        private const int NoonHour = 12;
        private const int EveningHour = 18;
        private const int HalfFactor = 2;
        private const int QuarterFactor = 4;

        private readonly string[] _labelForToday;
        private readonly IDateTimeProvider _dateTimeProvider;
        private readonly ICultureInfoService _cultureInfoService;
        private readonly IFallbackFontProvider _fallbackFontProvider;
        
        protected readonly float FooterMargin;
        protected readonly float GraphInfoStrokeWidth;
        protected readonly float HeaderHeight;
        protected readonly float HeaderMinimumMargin;
        protected readonly ILocalizationService LocalizationService;
        protected readonly IColorRepository ColorRepository;

        protected readonly float MinBarHeight;
        protected readonly float YAxisCrossoverHeight;
        protected readonly float YAxisTextMargin;

        /// <summary>
        /// Left offset of the first slot; the constructor sets it equal to Margin, and
        /// CalculatePoints uses it both for the leftover-space sum and for each centre.
        /// </summary>
        protected float HorizontalMargin;
        protected float YAxisMinimumMargin;

        protected System.Drawing.Color PrimaryTextColor;
        protected System.Drawing.Color SecondaryTextColor;
        protected System.Drawing.Color GraphAxisColor;

        public HistoricPeriod CurrentHistorySelection { get; set; }

        protected float ValueRange => MaxValue - MinValue;

        /// <summary>
        /// Every size is either a fixed value on small devices or a factor times deviceDensity
        /// otherwise. With density 2, a big device gets Margin 20, LabelTextSize 24 and a header 24
        /// high.
        /// </summary>
        public WellbeingBaseChart(double deviceDensity, bool isSmallDevice, ILocalizationService localizationService,
            IColorRepository colorRepository, IDateTimeProvider dateTimeProvider,
            ICultureInfoService cultureInfoService, IFallbackFontProvider fallbackFontProvider)
        {
            LocalizationService = localizationService;
            ColorRepository = colorRepository;

            YAxisMinimumMargin = isSmallDevice
                ? SmallDeviceYAxisMinimumMarginValue
                : (float) (BigDeviceYAxisMinimumMarginFactor * deviceDensity);

            HeaderMinimumMargin = (float) (HeaderMinimumMarginFactor * deviceDensity);
            MinBarHeight = (float) (MinBarHeightFactor * deviceDensity);
            YAxisTextMargin = (float) (YAxisTextMarginFactor * deviceDensity);
            YAxisCrossoverHeight = (float) (YAxisCrossoverHeightFactor * deviceDensity);
            GraphInfoStrokeWidth = (float) (GraphInfoStrokeWidthFactor * deviceDensity);
            HeaderHeight = (float) (HeaderHeightFactor * deviceDensity);
            FooterMargin = (float) (FooterMarginFactor * deviceDensity);

            PointSize = 0;
            LabelTextSize = isSmallDevice
                ? SmallDeviceLabelTextSize
                : (float) (BigDeviceLabelTextSizeFactor * deviceDensity);

            Margin = isSmallDevice ? SmallDeviceMargin : (float) (BigDeviceMarginFactor * deviceDensity);
            HorizontalMargin = Margin;

            GraphInfoTextSize = isSmallDevice
                ? SmallDeviceGraphInfoTextSize
                : (float) (BigDeviceGraphInfoTextSizeFactor * deviceDensity);

            _dateTimeProvider = dateTimeProvider;
            _cultureInfoService = cultureInfoService;
            _fallbackFontProvider = fallbackFontProvider;

            // The morning, afternoon and evening labels are resolved once, in that order. Their
            // index matches the slot chosen by SetCurrentSelectedIntervalForDailyGraph, and they
            // label any placeholder entries.
            _labelForToday = new[]
                {
                    GetLocalizedText("WellbeingNormeVan_HistoryChart_Period_Morning"), 
                    GetLocalizedText("WellbeingNormeVan_HistoryChart_Period_Afternoon"),
                    GetLocalizedText("WellbeingNormeVan_HistoryChart_Period_Evening"),
                };
        }

        /// <summary>
        /// Must complete before drawing: until then the three text and axis colours keep their
        /// default value. It also applies the fallback font for Japanese or Chinese UI cultures.
        /// </summary>
        public virtual async Task Initialize()
        {
            PrimaryTextColor = await ColorRepository.Retrieve(ColorKeys.History_BaseChart_PrimaryTextColor);
            SecondaryTextColor = await ColorRepository.Retrieve(ColorKeys.Global_SecondaryTextColor);
            GraphAxisColor = await ColorRepository.Retrieve(ColorKeys.History_GraphAxisColor);
            
            AddSupportForUnsupportedLanguages();
        }

        private void AddSupportForUnsupportedLanguages()
        {
            var currentCulture = _cultureInfoService.GetCurrentCulture();
            if (_unsupportedLanguages.ContainsKey(currentCulture.TwoLetterISOLanguageName))
            {
                Typeface = _fallbackFontProvider.ProvideFallbackFont(_unsupportedLanguages[currentCulture.TwoLetterISOLanguageName]);
            }
        }

        public override void DrawContent(SKCanvas canvas, int width, int height)
        {
            if (Entries == null)
            {
                // With no entries only the axes are drawn, the horizontal one placed
                // HeaderMinimumMargin above the bottom edge.
                DrawGraphInfo(canvas, width, height - HeaderMinimumMargin);
            }
            else
            {
                // Runs first because it may insert a placeholder entry, which every later layout
                // step must count.
                SetCurrentSelectedIntervalForDailyGraph();

                var valueLabels = Entries.Select(x => x.Label).ToArray();

                var valueLabelSizes = MeasureLabels(valueLabels);

                var footerHeight = CalculateFooterHeaderHeight(valueLabelSizes, LabelOrientation);

                var itemSize = CalculateItemSize(width, height, footerHeight, HeaderHeight);

                var y = CalculateYOrigin(itemSize.Height, HeaderHeight);

                var points = CalculatePoints(itemSize, width, y);

                DrawBars(canvas, points, itemSize, y);

                DrawFooter(canvas, valueLabels, valueLabelSizes, points, itemSize, height, footerHeight);

                // Axes go last so they are painted over the bar bases.
                DrawGraphInfo(canvas, width, y);
            }
        }

        /// <summary>
        /// Only the three-part daily view with at least two entries is highlighted. The hour of the
        /// provider's current time picks the slot: before 12 gives 0, 12 to 17 gives 1, and 18 or
        /// later gives 2, so 14:30 highlights the afternoon entry.
        /// </summary>
        protected void SetCurrentSelectedIntervalForDailyGraph()
        {
            if (CurrentHistorySelection == HistoricPeriod.ThreeTimesOfToday && Entries.Count() > 1)
            {
                var selectedInterval = _dateTimeProvider.Now;

                if (selectedInterval.Hour < NoonHour)
                {
                    HighlightXAxisIntervalForEntryAtIndex(0);
                }
                else if (selectedInterval.Hour >= NoonHour && selectedInterval.Hour < EveningHour)
                {
                    HighlightXAxisIntervalForEntryAtIndex(1);
                }
                else
                {
                    HighlightXAxisIntervalForEntryAtIndex(2);
                }
            }
        }

        private void HighlightXAxisIntervalForEntryAtIndex(int index)
        {
            var totalEntryCount = Entries.Count();
            // A placeholder is inserted when index is at or past the last existing position, for
            // example with two entries and index 1 or 2.
            if (totalEntryCount - 1 <= index)
            {
                InsertDummyGraphEntryIfMissing(totalEntryCount, index);
            }

            // The highlighted entry's label text turns black; DrawFooter colours each label from
            // its entry's TextColor, so only this label changes.
            var currentEntry = Entries.ToList()[index];
            currentEntry.TextColor = SKColors.Black;
            
            Entries.ReplaceGraphEntry(index, currentEntry);
        }

        private void InsertDummyGraphEntryIfMissing(int entryCount, int index)
        {
            var existingEntry = Entries.ToList()[0];
            // The start expression reduces to index, so the loop runs once. It inserts a single
            // zero-valued entry at index, labelled with the matching part of the day and using the
            // first entry's text colour.
            for (var i = entryCount - (entryCount - index); i <= index; i++)
            {
                var dummyEntry = new Entry(0)
                {
                    TextColor = existingEntry.TextColor,
                    Label = _labelForToday[i]
                };
                // InsertGraphEntry's result is assigned back to Entries, so the following count
                // and indexing see the new entry.
                Entries = Entries.InsertGraphEntry(i, dummyEntry);
            }
        }

        /// <summary>
        /// Each bar spans from the axis origin to its point. Its top corners are rounded with a
        /// radius of half the slot width, and the bottom stays square.
        /// </summary>
        protected void DrawBars(SKCanvas canvas, SKPoint[] points, SKSize itemSize, float origin, bool isGroupedChart = false)
        {
            if (points == null || canvas == null || points.Length == 0)
                return;

            // The loop stops before the last entry, so the final entry gets a point and a label
            // but no bar.
            for (var i = 0; i < Entries.Count() - 1; i++)
            {
                var entry = Entries.ElementAt(i);
                var point = points[i];

                using (var paint = new SKPaint
                {
                    Style = SKPaintStyle.Fill,
                    Color = entry.Color,
                    IsAntialias = true
                })
                {
                    var y = Math.Min(origin, point.Y);
                    // Bars no taller than MinBarHeight get zero height, so tiny values draw
                    // nothing rather than a sliver.
                    var y1 = Math.Abs(origin - point.Y) > MinBarHeight ? Math.Abs(origin - point.Y) : 0;
                    var barRect = new SKRoundRect();

                    if (isGroupedChart)
                    {
                        // Grouped charts use the left half of the slot, ending 2 pixels short of
                        // the point so the second series can start 2 pixels after it.
                        barRect.SetNinePatch(SKRect.Create(point.X - itemSize.Width / 2, y, itemSize.Width / 2 - 2, y1), itemSize.Width / 2, itemSize.Width / 2, itemSize.Width / 2, 0);
                    }
                    else
                    {
                        // A single bar is half a slot wide and centred on the point: it starts a
                        // quarter slot to the left.
                        barRect.SetNinePatch(SKRect.Create(point.X - itemSize.Width / 4, y, itemSize.Width / 2, y1), itemSize.Width / 2, itemSize.Width / 2, itemSize.Width / 2, 0);
                    }

                    canvas.DrawRoundRect(barRect, paint);
                }
            }

        }

        #region Drawings

        protected void DrawGraphInfo(SKCanvas canvas, int width, float origin)
        {
            if (canvas == null)
                return;

            using (var paint = new SKPaint
            {
                Style = SKPaintStyle.Fill,
                Color = GraphAxisColor.ToSKColor(),
                IsAntialias = true
            })
            {
                // This is the x position of the value axis, which sits near the right edge,
                // leaving Margin plus YAxisMinimumMargin for its labels.
                var leftMargin = width - Margin - YAxisMinimumMargin;
                paint.StrokeWidth = GraphInfoStrokeWidth;
                paint.TextSize = GraphInfoTextSize;

                // The vertical axis runs from YAxisTextMargin at the top to YAxisCrossoverHeight
                // below the origin, so it crosses the horizontal axis.
                canvas.DrawLine(leftMargin, origin + YAxisCrossoverHeight, leftMargin, YAxisTextMargin, paint);
                canvas.DrawLine(0, origin, leftMargin, origin, paint);

                paint.Color = SecondaryTextColor.ToSKColor();

                // Value axis labels are in hours unless a chart formats them otherwise; MaxValue
                // is truncated to an integer.
                canvas.DrawText(FormatAxisValue((int) MaxValue), leftMargin + YAxisTextMargin, HeaderHeight,
                    paint);
                // The bottom label always reads 0 and sits at the origin, whatever MinValue is;
                // the top label's baseline is at HeaderHeight.
                canvas.DrawText(FormatAxisValue(0), leftMargin + YAxisTextMargin, origin,
                    paint);
            }
        }

        /// <summary>
        /// The text of a value axis label: whole hours.
        /// </summary>
        protected virtual string FormatAxisValue(int value) => $"{value}h";

        protected void DrawFooter(SKCanvas canvas, string[] labels, SKRect[] labelSizes, SKPoint[] points,
            SKSize itemSize, int height, float footerHeight)
        {
            // Labels are centred under each point, Margin below the top of the footer, and
            // coloured from each entry's TextColor so the highlighted one stands out.
            DrawLabels(canvas,
                labels,
                points.Select(p => new SKPoint(p.X, height - footerHeight + Margin)).ToArray(),
                labelSizes,
                Entries.Select(x => x.TextColor).ToArray(),
                LabelOrientation,
                false,
                itemSize,
                height);
        }

        #endregion

        #region Calculations

        protected SKSize CalculateItemSize(int width, int height, float footerHeight, float headerHeight)
        {
            var entriesCount = Entries.Count();
            // Width is shared equally after removing one Margin per entry and the value-axis
            // space. A width of 400, 7 entries, Margin 10 and an axis margin of 24 give (400 - 70
            // - 24) / 7 ≈ 43.7.
            var itemWidth = (width - (entriesCount * Margin) - YAxisMinimumMargin) / entriesCount;
            var itemHeight = height - FooterMargin - footerHeight - headerHeight;

            return new SKSize(itemWidth, itemHeight);
        }

        protected SKPoint[] CalculatePoints(SKSize itemSize, int width, float origin)
        {
            var points = new List<SKPoint>();

            // Distance from the left edge to the last slot's centre. The remaining width is split
            // evenly on both sides to centre the bars, except in the twelve-month view, which
            // stays left-aligned.
            var entriesWidth = HorizontalMargin + (itemSize.Width / 2) +
                               (Entries.Count() - 1) * (itemSize.Width + Margin);

            var margin = width - entriesWidth;

            if (CurrentHistorySelection == HistoricPeriod.LastTwelveMonths)
                margin = 0;

            for (var i = 0; i < Entries.Count(); i++)
            {
                var entry = Entries.ElementAt(i);

                // With the figures above and HorizontalMargin 10, entriesWidth is about 354.1 and
                // margin 45.9. The first centre is then about 22.9 + 10 + 21.9 = 54.8.
                var entryCentreXPosition = ((margin / 2) + HorizontalMargin + (itemSize.Width / 2)) + (i * (itemSize.Width + Margin));

                // At AnimationProgress 0 every point sits on the origin. At 1, a value equal to
                // MaxValue reaches HeaderHeight and one equal to MinValue reaches HeaderHeight
                // plus the slot height, so bars grow upward as the animation advances.
                var entryYValue = HeaderHeight + ((1 - AnimationProgress) * (origin - HeaderHeight) + (MaxValue - entry.Value) / ValueRange * itemSize.Height * AnimationProgress);

                var point = new SKPoint(entryCentreXPosition, entryYValue);

                points.Add(point);
            }

            return points.ToArray();
        }

        protected float CalculateFooterHeaderHeight(SKRect[] valueLabelSizes, Orientation orientation)
        {
            // Horizontal labels with FooterMargin 24 and LabelTextSize 24 give 24 + 24 + 24 = 72;
            // if every label is empty the result stays 24.
            var footerHeight = FooterMargin;

            var labels = Entries.Select(e => e.Label);

            if (labels.Any(e => !string.IsNullOrEmpty(e)))
            {
                if (orientation == Orientation.Vertical)
                {
                    // when the label is vertical, we need as much height as the longest label
                    var maxWidth = valueLabelSizes.Max(x => x.Width);

                    if (maxWidth > 0)
                        footerHeight += maxWidth + FooterMargin;
                }
                else
                {
                    footerHeight += LabelTextSize + FooterMargin;
                }
            }

            return footerHeight;
        }

        protected string GetLocalizedText(string key)
        {
            // A null key returns null without calling the localization service.
            return key != null ? LocalizationService.GetLocalizedString(key) : null;
        }

        #endregion
    }
}
