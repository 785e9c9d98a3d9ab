/*
 * Prepares and draws the hearing-activity history chart and keeps the summed wearing-time display
 * in step with the selected period. PrepareActivityChart reads the wearing records and updates
 * HearingTimeDisplayViewModel with either today's total or the period's summed duration. It then
 * sets MaxHour from the longest record. DrawActivityChart uses the MaxHour left by the latest
 * PrepareActivityChart call as the chart's upper bound, so the order of these two calls sets the
 * scale. GenerateSingleEntry turns each ActivityRecord into a bar whose height is its duration in
 * hours.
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
using Component.Wellbeing.NormeVan.Interfaces;
using Component.Wellbeing.NormeVan.ViewModel.ActivityDisplay;
using Component.Wellbeing.Contracts.Models;
using Microcharts;
using SkiaSharp;

namespace Component.Wellbeing.NormeVan.ViewModel.HearingActivity;

public class HearingActivityHistoryContentViewModel : HistoryContentViewModel
{
    private readonly IDeviceInformationService _deviceInformationService;
    private readonly ILocalizationService _localizationService;

    private readonly ICultureInfoService _cultureInfoService;
    private readonly IFallbackFontProvider _fallbackFontProvider;
    private HearingActivitySumDisplayViewModel _hearingTimeDisplayViewModel;
    private int _maxHour;

    /// <summary>
    /// Sets a y-axis floor for each period: at least 1 hour, so an empty or all-short history still
    /// gets a non-zero scale. Any period passed to SetSelectedHistoryChartMaxHour needs a key here,
    /// or the indexer throws KeyNotFoundException.
    /// </summary>
    internal static readonly IDictionary<HistoricPeriod, int> DefaultMaxValuesPerHistoricPeriod = new Dictionary<HistoricPeriod, int>
    {
        { HistoricPeriod.ThreeTimesOfToday, 1 },
        { HistoricPeriod.LastSevenDays, 1 },
        { HistoricPeriod.LastFourWeeks, 1 },
        { HistoricPeriod.LastTwelveMonths, 1 }
    };

    /// <summary>
    /// Upper bound of the chart's y-axis in whole hours, written by SetSelectedHistoryChartMaxHour.
    /// </summary>
    public int MaxHour
    {
        get => _maxHour;
        set => SetValue(ref _maxHour, value);
    }

    public HearingActivitySumDisplayViewModel HearingTimeDisplayViewModel
    {
        get => _hearingTimeDisplayViewModel;
        set => SetValue(ref _hearingTimeDisplayViewModel, value);
    }

    public HearingActivityHistoryContentViewModel(IUiThreadService uiThreadService, IDeviceInformationService deviceInformationService,
        IColorRepository colorRepository,
        ILocalizationService localizationService, IPopupNavigationService popupNavigationService,
        IDateTimeProvider dateTimeProvider,
        HearingActivitySumDisplayViewModel hearingTimeDisplayViewModel, ICultureInfoService cultureInfoService, IFallbackFontProvider fallbackFontProvider, InfoPopupViewModel infoPopupViewModel)
        : base(uiThreadService, localizationService, deviceInformationService, colorRepository,
            popupNavigationService, dateTimeProvider, cultureInfoService, infoPopupViewModel)
    {
        _deviceInformationService = deviceInformationService;
        _localizationService = localizationService;
        _cultureInfoService = cultureInfoService;
        _fallbackFontProvider = fallbackFontProvider;
        _hearingTimeDisplayViewModel = hearingTimeDisplayViewModel;
    }

    protected override void PrepareActivityChart(WellbeingData wellbeingData, HistoricPeriod historicPeriod)
    {
        // The display sum uses CurrentHistorySelection, while the axis bound below is computed
        // from the historicPeriod argument.
        var currentHistoryEntries = WellbeingHistoricData.ForHistoricPeriod(CurrentHistorySelection, Activity.Wearing);

        CalculateWearingTimeForGivenHistoricPeriod(currentHistoryEntries);

        SetSelectedHistoryChartMaxHour(historicPeriod);
    }

    protected override async Task<Chart> DrawActivityChart()
    {
        var chartEntries = GenerateEntries(Activity.Wearing);

        // MinValue 0 and MaxValue MaxHour fix the y-axis to 0..MaxHour hours. Density and the
        // small-device flag are passed on for layout.
        var chart = new WellbeingHearingActivityHistoryChart(MobileDeviceDensity, _deviceInformationService.IsSmallDevice(),
            _localizationService, ColorRepository, DateTimeProvider, _cultureInfoService, _fallbackFontProvider)
        {
            CurrentHistorySelection = CurrentHistorySelection,
            Entries = chartEntries,
            BackgroundColor = SKColors.White,
            LabelOrientation = Orientation.Horizontal,
            MaxValue = MaxHour,
            MinValue = 0,
            ValueLabelOrientation = Orientation.Horizontal
        };

        // Awaited before returning, so callers receive an initialized chart.
        await chart.Initialize();

        return chart;
    }

    protected override Entry GenerateSingleEntry(ActivityRecord activityRecord, bool isHighlightedEntry, Activity activity)
    {
        // A missing record yields a null entry instead of an exception.
        if (activityRecord == null) { return null; }

        // Bar height is the duration in fractional hours and the label shows the same span as h:mm
        // plus "h". For example, 1 h 30 min becomes the value 1.5 and the label "1:30 h".
        var chartEntry = new Entry((float)activityRecord.Duration.TotalHours)
        {
            TextColor = isHighlightedEntry ? SKColors.Black : SecondaryTextColor.ToSKColor().WithAlpha(180),
            ValueLabel = string.Join(" ",
                new List<string> { activityRecord.Duration.ToString("h\\:mm", CultureInfo.InvariantCulture), "h" }),
            Label = GenerateXAxisLabelForHistoryEntry(activityRecord, CurrentHistorySelection),
            Color = SelectActivityBarColor(activityRecord, activity)
        };

        return chartEntry;
    }

    private void CalculateWearingTimeForGivenHistoricPeriod(IEnumerable<ActivityRecord> currentHistoryEntries)
    {
        // For the today view, the display shows today's total through UpdateForOverview instead of
        // summing the period entries.
        if (CurrentHistorySelection == HistoricPeriod.ThreeTimesOfToday)
        {
            var todayActivityRecord = WellbeingHistoricData.ForActualPeriod(ActualPeriod.Today, Activity.Wearing);
            HearingTimeDisplayViewModel.UpdateForOverview(todayActivityRecord.Duration);
        }
        else
        {
            // The sum is in milliseconds. For example, entries of 1 h and 30 min give 5,400,000
            // ms, which converts back to 1:30.
            var totalHours = currentHistoryEntries.Sum(x => x.Duration.TotalMilliseconds);
            HearingTimeDisplayViewModel.UpdateForHistory(TimeSpan.FromMilliseconds(totalHours));
        }
    }
    
    private void SetSelectedHistoryChartMaxHour(HistoricPeriod historicPeriod)
    {
        var currentHistoryEntries = WellbeingHistoricData.ForHistoricPeriod(historicPeriod, Activity.Wearing);

        // With no records the period's default floor is used as-is.
        if (!currentHistoryEntries.Any())
        {
            MaxHour = DefaultMaxValuesPerHistoricPeriod[historicPeriod];
            return;
        }

        // Max throws on an empty sequence; the early return above keeps that case from reaching
        // here.
        var durationMaxHours = currentHistoryEntries.Select(e => e.Duration.TotalHours).Max();

        // Takes the larger of the floor and the longest duration and rounds it up to whole hours.
        // A longest bar of 3.2 h gives MaxHour 4, and bars all under 1 h give 1.
        MaxHour = (int)Math.Ceiling(Math.Max(DefaultMaxValuesPerHistoricPeriod[historicPeriod], durationMaxHours));
    }
}
