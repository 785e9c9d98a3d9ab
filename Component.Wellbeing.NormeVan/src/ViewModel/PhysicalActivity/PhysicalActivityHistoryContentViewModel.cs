/*
 * Builds the movement history view. For the selected historic period it totals moderate and fast
 * movement time into two display view models, sets the chart's vertical scale, and draws a chart
 * with one series per intensity. PrepareActivityChart and DrawActivityChart override the history
 * base class. The chart takes MaxHour as its maximum, so the scale comes from the last
 * PrepareActivityChart. GenerateSingleEntry turns one record into a bar. Bar values, the scale and
 * the labels all use hours as their unit.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Wellbeing.NormeVan.Charts;
using Component.Wellbeing.NormeVan.Extensions;
using Component.Wellbeing.NormeVan.Helper;
using Component.Wellbeing.NormeVan.Interfaces;
using Component.Wellbeing.NormeVan.ViewModel.ActivityDisplay;
using Component.Wellbeing.Contracts.Models;
using Microcharts;
using SkiaSharp;
using Chart = Microcharts.Chart;
using Orientation = Microcharts.Orientation;

namespace Component.Wellbeing.NormeVan.ViewModel.PhysicalActivity
{
    public class PhysicalActivityHistoryContentViewModel : HistoryContentViewModel
    {
        private readonly ICultureInfoService _cultureInfoService;
        private readonly IDeviceInformationService _deviceInformationService;
        private readonly IFallbackFontProvider _fallbackFontProvider;
        private readonly ILocalizationService _localizationService;

        /// <summary>
        /// This is the floor for the chart scale per period: MaxHour never drops below it, so a
        /// period with little movement still gets an axis at least one hour tall. Each listed
        /// period maps to 1. A period missing from this table makes the lookup in
        /// SetSelectedHistoryChartMaxHour throw KeyNotFoundException.
        /// </summary>
        internal static readonly IDictionary<HistoricPeriod, int> DefaultMaxValuesPerHistoricPeriod =
            new Dictionary<HistoricPeriod, int>
            {
                {HistoricPeriod.ThreeTimesOfToday, 1},
                {HistoricPeriod.LastSevenDays, 1},
                {HistoricPeriod.LastFourWeeks, 1},
                {HistoricPeriod.LastTwelveMonths, 1}
            };

        private PhysicalActivitySumDisplayViewModel _fastMovementDisplayViewModel;

        /// <summary>
        /// Upper bound of the chart in whole hours, recomputed on each PrepareActivityChart.
        /// </summary>
        private int _maxHour;
        private PhysicalActivitySumDisplayViewModel _moderateMovementDisplayViewModel;

        public int MaxHour
        {
            get => _maxHour;
            set => SetValue(ref _maxHour, value);
        }

        public PhysicalActivitySumDisplayViewModel ModerateMovementDisplayViewModel
        {
            get => _moderateMovementDisplayViewModel;
            set => SetValue(ref _moderateMovementDisplayViewModel, value);
        }

        public PhysicalActivitySumDisplayViewModel FastMovementDisplayViewModel
        {
            get => _fastMovementDisplayViewModel;
            set => SetValue(ref _fastMovementDisplayViewModel, value);
        }

        public PhysicalActivityHistoryContentViewModel(
            IUiThreadService uiThreadService,
            IDeviceInformationService deviceInformationService,
            IColorRepository colorRepository,
            ILocalizationService localizationService,
            IPopupNavigationService popupNavigationService,
            IDateTimeProvider dateTimeProvider,
            InfoPopupViewModel infoPopupViewModel,
            PhysicalActivitySumDisplayViewModel moderateMovementDisplayViewModel,
            PhysicalActivitySumDisplayViewModel fastMovementDisplayViewModel,
            ICultureInfoService cultureInfoService,
            IFallbackFontProvider fallbackFontProvider
        ) : base(uiThreadService, localizationService, deviceInformationService, colorRepository,
            popupNavigationService, dateTimeProvider, cultureInfoService, infoPopupViewModel)
        {
            _deviceInformationService = deviceInformationService;
            _localizationService = localizationService;
            _cultureInfoService = cultureInfoService;
            _fallbackFontProvider = fallbackFontProvider;
            _moderateMovementDisplayViewModel = moderateMovementDisplayViewModel;
            _fastMovementDisplayViewModel = fastMovementDisplayViewModel;
        }

        /// <summary>
        /// The totals read records for CurrentHistorySelection, while the scale is computed for the
        /// historicPeriod argument.
        /// </summary>
        protected override void PrepareActivityChart(WellbeingData wellbeingData, HistoricPeriod historicPeriod)
        {
            // Null data leaves the totals and MaxHour unchanged.
            if (wellbeingData == null)
            {
                return;
            }

            CalculateMovementDurationForGivenHistoricPeriod(
                wellbeingData.ForHistoricPeriod(CurrentHistorySelection, Activity.ModerateMovement),
                wellbeingData.ForHistoricPeriod(CurrentHistorySelection, Activity.FastMovement)
            );

            SetSelectedHistoryChartMaxHour(historicPeriod);
        }

        /// <summary>
        /// MaxHour is only read here, not computed, so PrepareActivityChart should already have run
        /// for the current data.
        /// </summary>
        protected override async Task<Chart> DrawActivityChart()
        {
            var chart = new WellbeingPhysicalActivityHistoryChart(
                MobileDeviceDensity,
                _deviceInformationService.IsSmallDevice(),
                _localizationService,
                ColorRepository,
                DateTimeProvider,
                _cultureInfoService,
                _fallbackFontProvider);

            // Without historic data the chart is still created and initialized, just with none of
            // these entries or settings applied.
            if (WellbeingHistoricData != null)
            {
                var moderateMovementRecords = GenerateEntries(Activity.ModerateMovement);
                var fastMovementRecords = GenerateEntries(Activity.FastMovement);

                chart.CurrentHistorySelection = CurrentHistorySelection;
                // Moderate records become the chart's main Entries, and fast records go to the
                // chart-specific FastMovementEntries.
                chart.Entries = moderateMovementRecords;
                chart.FastMovementEntries = fastMovementRecords;
                chart.BackgroundColor = SKColors.White;
                chart.LabelOrientation = Orientation.Vertical;
                // The axis runs from 0 to MaxHour, matching the hour-based entry values.
                chart.MaxValue = MaxHour;
                chart.MinValue = 0f;
                chart.ValueLabelOrientation = Orientation.Vertical;
            }

            await chart.Initialize();

            return chart;
        }

        protected override Entry GenerateSingleEntry(
            ActivityRecord activityRecord,
            bool isHighlightedEntry,
            Activity activity
        )
        {
            // A null record yields a null entry rather than a zero-height bar.
            if (activityRecord == null)
            {
                return null;
            }

            var barColor = SelectActivityBarColor(activityRecord, activity);

            // The bar height is the duration in hours as a float, so 1 h 30 min becomes 1.5. The
            // value label formats the same duration with the h specifier, which prints only the
            // hours component, then the minutes, and appends "h", giving "1:30 h". Highlighted
            // entries get black text; others use the secondary text colour with alpha 0xB4, which
            // is 180 of 255.
            return new Entry((float)activityRecord.Duration.TotalHours)
            {
                TextColor = isHighlightedEntry ? SKColors.Black : SecondaryTextColor.ToSKColor().WithAlpha(0xB4),
                ValueLabel = string.Join(" ",
                    new List<string>
                    {
                        activityRecord.Duration.ToString(@"h\:mm", CultureInfo.InvariantCulture),
                        "h"
                    }),
                Label = GenerateXAxisLabelForHistoryEntry(activityRecord, CurrentHistorySelection),
                Color = barColor
            };
        }

        /// <summary>
        /// For ThreeTimesOfToday the passed records are not used; today's totals come straight from
        /// WellbeingHistoricData. For other periods every record's duration is summed, so records
        /// of 0:30, 1:15 and 0:45 give 2:30, and an empty sequence gives zero.
        /// </summary>
        private void CalculateMovementDurationForGivenHistoricPeriod(
            IEnumerable<ActivityRecord> moderateMovementHistoricRecords,
            IEnumerable<ActivityRecord> fastMovementHistoricRecords
        )
        {
            if (CurrentHistorySelection == HistoricPeriod.ThreeTimesOfToday)
            {
                var moderateMovementDurationForSelectedPeriod =
                    WellbeingHistoricData.ForActualPeriod(ActualPeriod.Today, Activity.ModerateMovement);
                ModerateMovementDisplayViewModel.UpdateForHistory(moderateMovementDurationForSelectedPeriod.Duration);

                var fastMovementDurationForSelectedPeriod =
                    WellbeingHistoricData.ForActualPeriod(ActualPeriod.Today, Activity.FastMovement);
                FastMovementDisplayViewModel.UpdateForHistory(fastMovementDurationForSelectedPeriod.Duration);
            }
            else
            {
                var totalModerateMovementDurationFromTimeSpans = moderateMovementHistoricRecords
                    .Aggregate(TimeSpan.Zero, (subtotal, t) => subtotal.Add(t.Duration));
                ModerateMovementDisplayViewModel.UpdateForHistory(totalModerateMovementDurationFromTimeSpans);

                var totalFastMovementDurationFromTimeSpans = fastMovementHistoricRecords
                    .Aggregate(TimeSpan.Zero, (subtotal, t) => subtotal.Add(t.Duration));
                FastMovementDisplayViewModel.UpdateForHistory(totalFastMovementDurationFromTimeSpans);
            }
        }

        /// <summary>
        /// Rounds up the larger of the period's floor and the longest single record to whole hours.
        /// A longest record of 2.3 h gives max(1, 2.3) = 2.3, then 3; a longest record of 0.4 h
        /// gives 1.
        /// </summary>
        private void SetSelectedHistoryChartMaxHour(HistoricPeriod historicPeriod)
        {
            var fastestDurationInHours = GetMaxDurationAmongMovements(historicPeriod);
            MaxHour = (int) Math.Ceiling(Math.Max(DefaultMaxValuesPerHistoricPeriod[historicPeriod],
                fastestDurationInHours));
        }

        /// <summary>
        /// Returns the single longest moderate or fast record in hours, not a sum, and 0 when there
        /// is no historic data. DefaultIfEmpty supplies a new ActivityRecord for an empty series so
        /// Max does not throw InvalidOperationException.
        /// </summary>
        private double GetMaxDurationAmongMovements(HistoricPeriod historicPeriod)
        {
            if (WellbeingHistoricData == null)
            {
                return 0;
            }

            var moderateMovementRecords =
                WellbeingHistoricData.ForHistoricPeriod(historicPeriod, Activity.ModerateMovement);
            var fastMovementRecords = WellbeingHistoricData.ForHistoricPeriod(historicPeriod, Activity.FastMovement);

            return Math.Max(
                moderateMovementRecords.DefaultIfEmpty(new ActivityRecord()).Max(e => e.Duration.TotalHours),
                fastMovementRecords.DefaultIfEmpty(new ActivityRecord()).Max(e => e.Duration.TotalHours)
            );
        }
    }
}
