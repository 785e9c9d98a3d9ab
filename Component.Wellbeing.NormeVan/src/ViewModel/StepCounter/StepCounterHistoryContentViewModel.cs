/*
 * Builds the step-count history chart for a chosen period. PrepareActivityChart works out the step
 * total shown for that period and the chart's upper bound. GenerateSingleEntry turns each activity
 * record into one bar entry, and DrawActivityChart gathers those entries into a chart and
 * initializes it with the current maximum. The shared base class calls these overrides and
 * provides the selection, the colours and the historic data.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Component.Wellbeing.NormeVan.Extensions;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Component.Wellbeing.NormeVan.Charts;
using Component.Contracts;
using Component.Wellbeing.NormeVan.Interfaces;
using Component.Wellbeing.Contracts.Models;
using SkiaSharp;
using Microcharts;

namespace Component.Wellbeing.NormeVan.ViewModel.StepCounter
{  
    public class StepCounterHistoryContentViewModel: HistoryContentViewModel
    {
        /// <summary>
        /// These are the lowest upper bounds the chart will use for each period. A period whose
        /// busiest record has fewer steps still gets an axis that reaches 1000.
        /// </summary>
        internal static readonly IDictionary<HistoricPeriod, int> DefaultMaxValuesPerHistoricPeriod = new Dictionary<HistoricPeriod, int>()
        {
            {HistoricPeriod.ThreeTimesOfToday, 1000},
            {HistoricPeriod.LastSevenDays, 1000},
            {HistoricPeriod.LastFourWeeks, 1000},
            {HistoricPeriod.LastTwelveMonths, 1000}
        };

        private readonly IDeviceInformationService _deviceInformationService;
        private readonly ICultureInfoService _cultureInfoService;
        private readonly IFallbackFontProvider _fallbackFontProvider;
        private readonly ILocalizationService _localizationService;
        /// <summary>
        /// This is the upper bound of the chart's value axis, set by SetSelectedHistoryChartMaxHour
        /// and read by DrawActivityChart.
        /// </summary>
        private int _maxSteps;
        /// <summary>
        /// The total is kept as an invariant-culture string without group separators, unlike the
        /// bar labels.
        /// </summary>
        private string _totalStepCount;

        public int MaxSteps
        {
            get => _maxSteps;
            set => SetValue(ref _maxSteps, value);
        }

        public string TotalStepCount
        {
            get => _totalStepCount;
            set => SetValue(ref _totalStepCount, value);
        }

        public StepCounterHistoryContentViewModel(IUiThreadService uiThreadService, ILocalizationService localizationService,
            IDeviceInformationService deviceInformationService, IColorRepository colorRepository, IPopupNavigationService popupNavigationService,
            IDateTimeProvider dateTimeProvider, ICultureInfoService cultureInfoService, IFallbackFontProvider fallbackFontProvider,
            InfoPopupViewModel infoPopupViewModel)
            : base(uiThreadService, localizationService, deviceInformationService, colorRepository, popupNavigationService, dateTimeProvider, cultureInfoService, infoPopupViewModel)
        {
            _deviceInformationService = deviceInformationService;
            _cultureInfoService = cultureInfoService;
            _fallbackFontProvider = fallbackFontProvider;
            _localizationService = localizationService;
        }
        
        protected override Entry GenerateSingleEntry(ActivityRecord activityRecord, bool isHighlightedEntry, Activity activity)
        {
            // A null record gives a null entry rather than a bar.
            if (activityRecord is null)
            {
                return null;
            }

            SKColor barColor = SelectActivityBarColor(activityRecord, activity);

            return new Entry(activityRecord.StepCount)
            {
                TextColor = isHighlightedEntry ? SKColors.Black : SecondaryTextColor.ToSKColor().WithAlpha(180),
                ValueLabel = $"{activityRecord.StepCount:#,0}",
                Label = GenerateXAxisLabelForHistoryEntry(activityRecord, CurrentHistorySelection),
                Color = barColor
            };
        }

        protected override void PrepareActivityChart(WellbeingData wellbeingData, HistoricPeriod historicPeriod)
        {
            if (wellbeingData == null)
            {
                return;
            }

            uint stepCountTotal;

            // For the three-times-of-today view, the total comes from today's single aggregate
            // record rather than from summing its parts.
            if (historicPeriod == HistoricPeriod.ThreeTimesOfToday)
            {
                ActivityRecord stepCountRecord = wellbeingData.ForActualPeriod(ActualPeriod.Today, Activity.Steps);
                stepCountTotal = stepCountRecord.StepCount;
            }
            else
            {
                // The records are fetched for CurrentHistorySelection, while the maximum below is
                // taken for the historicPeriod argument.
                ICollection<ActivityRecord> stepCountCountActivityRecords = wellbeingData.ForHistoricPeriod(CurrentHistorySelection, Activity.Steps);
                stepCountTotal = CalculateStepCountForGivenHistoricPeriod(stepCountCountActivityRecords);
            }

            TotalStepCount = stepCountTotal.ToString(CultureInfo.InvariantCulture);
            SetSelectedHistoryChartMaxHour(historicPeriod);
        }

        private static uint CalculateStepCountForGivenHistoricPeriod(IEnumerable<ActivityRecord> stepCountCountActivityRecords)
        {
            // The sum of the StepCount values is cast to uint to match the today-branch total.
            return (uint)stepCountCountActivityRecords.Sum(p => p.StepCount);
        }

        protected override async Task<Chart> DrawActivityChart()
        {
            // The entries are built from the records for the current selection by the base class's
            // GenerateEntries.
            ObservableCollection<Entry> entries = GenerateEntries(Activity.Steps);

            WellbeingStepCounterHistoryChart result = new WellbeingStepCounterHistoryChart(
                MobileDeviceDensity, _deviceInformationService.IsSmallDevice(), 
                _localizationService, ColorRepository, 
                DateTimeProvider, _cultureInfoService, 
                _fallbackFontProvider)
            {
                CurrentHistorySelection = CurrentHistorySelection,
                Entries = entries,
                BackgroundColor = SKColors.White,
                LabelOrientation = Orientation.Horizontal,

                MaxValue = MaxSteps,
                MinValue = 0,

                ValueLabelOrientation = Orientation.Horizontal, // ValueLabelOrientation = Orientation.Horizontal means no rotation
            };

            // The chart is awaited here so that it finishes its own setup before the caller
            // receives it.
            await result.Initialize();

            return result;
        }

        private void SetSelectedHistoryChartMaxHour(HistoricPeriod historicPeriod)
        {
            int maxSteps = GetMaxStepsAmongRecords(historicPeriod);

            // Example: a busiest day of 640 steps is below 1000, so the axis reaches 1000. A
            // busiest day of 1200 goes through GetNearestHundred and gives 2000.
            MaxSteps = maxSteps < DefaultMaxValuesPerHistoricPeriod[historicPeriod]
                                   ? DefaultMaxValuesPerHistoricPeriod[historicPeriod]
                                   : GetNearestHundred(maxSteps);
        }

        private int GetMaxStepsAmongRecords(HistoricPeriod historicPeriod)
        {
            if (WellbeingHistoricData is null)
            {
                return 0;
            }

            // DefaultIfEmpty gives Max one new record to read when the period has no records.
            // Without it, Max would throw on an empty sequence.
            return (int)WellbeingHistoricData.ForHistoricPeriod(historicPeriod, Activity.Steps).DefaultIfEmpty(new ActivityRecord()).Max(e => e.StepCount);
        }

        // returns the nearest value that is at least the value specified by maxSteps and a multiple of a power of 10 (if maxSteps == 5243, then it will return 6000; if maxSteps == 928, then it will return 1000)
        private static int GetNearestHundred(int maxSteps)
        {
            // This guard keeps Log10 from being called on zero or a negative value.
            if (maxSteps <= 0)
            {
                return 0;
            }

            // Example: for 1200, Log10 is about 3.08, which floors to 3, so the factor is 1000.
            // Then 1.2 rounds up to 2, which gives 2000. An exact power such as 1000 stays 1000.
            double nearestPowerOf10 = System.Math.Floor(System.Math.Log10(maxSteps));
            double roundingFactor = System.Math.Pow(10, nearestPowerOf10);

            return (int)(System.Math.Ceiling(maxSteps / roundingFactor) * roundingFactor);
        }
    }
}
