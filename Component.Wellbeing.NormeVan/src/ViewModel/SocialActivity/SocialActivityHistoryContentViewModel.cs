/*
 * Works out one social activity level for the selected history period and builds a bar chart of
 * the level of each record, on a fixed scale from 0 to 4. The base class provides the data
 * (WellbeingHistoricData, CurrentHistorySelection) and the chart helpers, and this class overrides
 * three of its hooks. PrepareActivityChart sets SocialActivityLevel, DrawActivityChart builds and
 * initializes the chart, and GenerateSingleEntry turns one record into one bar. MaxLevel is set
 * once from the constant in the constructor and is both a bindable property and the chart's
 * MaxValue.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Component.Wellbeing.NormeVan.Extensions;
using System.Linq;
using System.Threading.Tasks;
using System.Globalization;
using Component.Wellbeing.NormeVan.Charts;
using Component.Contracts;
using Component.Wellbeing.NormeVan.Interfaces;
using Component.Wellbeing.Contracts.Models;
using SkiaSharp;
using Microcharts;

namespace Component.Wellbeing.NormeVan.ViewModel.SocialActivity
{
    /// <summary>
    /// Social activity history. Bars show levels on a fixed scale from 0 to MaxSocialActivity.
    /// </summary>
    public class SocialActivityHistoryContentViewModel : HistoryContentViewModel
    {
        /// <summary>
        /// Top of the social level scale. It is copied into MaxLevel in the constructor, and the
        /// chart reads MaxLevel from then on.
        /// </summary>
        private const int MaxSocialActivity = 4;
        private readonly IDeviceInformationService _deviceInformationService;
        private readonly ILocalizationService _localizationService;
        private readonly ICultureInfoService _cultureInfoService;
        private readonly IFallbackFontProvider _fallbackFontProvider;
        private int _maxLevel;
        private int _socialActivityLevel;

        public int SocialActivityLevel
        {
            get => _socialActivityLevel;
            set => SetValue(ref _socialActivityLevel, value);
        }

        public int MaxLevel
        {
            get => _maxLevel;
            set => SetValue(ref _maxLevel, value);
        }

        public SocialActivityHistoryContentViewModel(IUiThreadService uiThreadService, IDeviceInformationService deviceInformationService, IColorRepository colorRepository,
            ILocalizationService localizationService, IPopupNavigationService popupNavigationService, IDateTimeProvider dateTimeProvider, 
            ICultureInfoService cultureInfoService, IFallbackFontProvider fallbackFontProvider, InfoPopupViewModel infoPopupViewModel)
            : base(uiThreadService, localizationService, deviceInformationService, colorRepository, popupNavigationService, dateTimeProvider, cultureInfoService, infoPopupViewModel)
        {
            _deviceInformationService = deviceInformationService;
            // MaxLevel is set before any chart is drawn, so DrawActivityChart uses 4 as MaxValue
            // unless the property is changed later.
            MaxLevel = MaxSocialActivity;
            _localizationService = localizationService;
            _cultureInfoService = cultureInfoService;
            _fallbackFontProvider = fallbackFontProvider;
        }

        protected override void PrepareActivityChart(WellbeingData wellbeingData, HistoricPeriod historicPeriod)
        {
            // The null-conditional turns a null wellbeingData into null records, which the check
            // below handles.
            ICollection<ActivityRecord> socialActivityRecords = wellbeingData?.ForHistoricPeriod(historicPeriod, Activity.Social);

            // A null snapshot or an empty period leaves the previous level shown.
            if (socialActivityRecords is null || socialActivityRecords.Count <= 0)
            {
                return;
            }

            // For the Today view the level is the rolling-day record's level, not an average of
            // the period's records. A missing record gives 0 through ?. and ??.
            if (historicPeriod == HistoricPeriod.ThreeTimesOfToday)
            {
                SocialActivityLevel = wellbeingData.ForActualPeriod(ActualPeriod.Today, Activity.Social)?.Level ?? 0;
            }
            else
            {
                // Despite the name, this counts the non-zero records. Zero-level days are left out
                // of the average so they do not pull it down.
                int zeroLevelActivityRecords = socialActivityRecords.Count(x => x.Level != 0);
                // Integer division truncates: levels 3, 4 and 0 give 7 / 2 = 3.
                SocialActivityLevel = zeroLevelActivityRecords == 0 ? 0 : socialActivityRecords.Sum(x => x.Level) / zeroLevelActivityRecords;
            }
        }

        protected override async Task<Chart> DrawActivityChart()
        {
            // The chart object is created on every path, so a chart is returned even when there is
            // no historic data.
            WellbeingSocialActivityHistoryChart result = new WellbeingSocialActivityHistoryChart(
                MobileDeviceDensity,
                _deviceInformationService.IsSmallDevice(),
                _localizationService,
                ColorRepository,
                DateTimeProvider,
                _cultureInfoService,
                _fallbackFontProvider);

            // Without historic data, the chart is initialized with no entries and default scale
            // settings.
            if (WellbeingHistoricData != null)
            {
                // Entries are built only when historic data exists.
                ObservableCollection<Entry> entries = GenerateEntries(Activity.Social);

                // The chart gets the same period selection that GenerateSingleEntry uses for the
                // x-axis labels.
                result.CurrentHistorySelection = CurrentHistorySelection;
                result.Entries = entries;

                result.BackgroundColor = SKColors.White;
                result.LabelOrientation = Orientation.Horizontal;

                // MinValue 0 and MaxValue MaxLevel fix the scale, so a level of 2 reaches half the
                // height whatever the other records' levels are.
                result.MaxValue = MaxLevel;
                result.MinValue = 0;

                result.ValueLabelOrientation = Orientation.Horizontal; // ValueLabelOrientation = Orientation.Horizontal means no rotation
            }

            // Initialize is awaited on both paths, with or without entries, before the chart is
            // returned.
            await result.Initialize();

            return result;
        }

        /// <summary>
        /// Returns null for a null record. Otherwise the bar's value label is the level written in
        /// invariant digits, for example "3". Highlighted entries get black text, and the others
        /// get the secondary text color at alpha 180 of 255.
        /// </summary>
        protected override Entry GenerateSingleEntry(ActivityRecord activityRecord, bool isHighlightedEntry, Activity activity)
        {
            if (activityRecord is null)
            {
                return null;
            }

            // The base helper chooses the bar color from the record and the activity.
            SKColor barColor = SelectActivityBarColor(activityRecord, activity);

            // The bar height is the level itself, to match the fixed maximum set in
            // DrawActivityChart.
            return new Entry(activityRecord.Level)
            {
                TextColor = isHighlightedEntry ? SKColors.Black : SecondaryTextColor.ToSKColor().WithAlpha(180),
                ValueLabel = activityRecord.Level.ToString(CultureInfo.InvariantCulture),
                Label = GenerateXAxisLabelForHistoryEntry(activityRecord, CurrentHistorySelection),
                Color = barColor
            };
        }
    }
}
