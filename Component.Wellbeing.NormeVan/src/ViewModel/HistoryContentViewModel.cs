/*
 * Abstract base for history chart view models. Initialize records the chart category and loads the
 * bar and text colours from the colour repository. Update stores the data and the selected period,
 * and clears the average-data legend flag. It then calls the subclass's PrepareActivityChart and
 * DrawActivityChart in that order, and hands the finished chart to the caller's callback.
 * Subclasses build chart entries through GenerateEntries, bar colours through
 * SelectActivityBarColor and axis labels through GenerateXAxisLabelForHistoryEntry. These helpers
 * read state set by Initialize and Update, so both must run first.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Component.Command;
using Component.Contracts;
using Component.Contracts.Commands;
using Component.Wellbeing.NormeVan.Extensions;
using Component.Wellbeing.NormeVan.Helper;
using Component.Wellbeing.Contracts;
using Component.Wellbeing.Contracts.Models;
using Microcharts;
using SkiaSharp;

namespace Component.Wellbeing.NormeVan.ViewModel
{
    public abstract class HistoryContentViewModel : ViewModelBase
    {
        /// <summary>
        /// Two-letter ISO language codes for which twelve-month labels show the month number
        /// instead of the first letter of the month name.
        /// </summary>
        private const string ChineseCultureName = "zh";
        private const string JapaneseCultureName = "ja";
        private const string ArabicCultureName = "ar";
        /// <summary>
        /// Alpha on the 0–255 scale (180 is about 71% opacity), applied to the text colour of the
        /// trailing zero entry.
        /// </summary>
        protected const int ReducedOpacity = 180;
        /// <summary>
        /// Hour boundaries for the three-times-of-today labels: hours 0–11 are morning, 12–17 are
        /// afternoon, and 18–23 are evening.
        /// </summary>
        private const int NoonHour = 12;
        private const int EveningHour = 18;

        private readonly InfoPopupViewModel _infoPopupViewModel;
        private readonly ILocalizationService _localizationService;
        private readonly IPopupNavigationService _popupNavigationService;
        protected readonly IColorRepository ColorRepository;
        protected readonly IDateTimeProvider DateTimeProvider;
        private readonly ICultureInfoService _cultureInfoService;

        /// <summary>
        /// Colour fields stay at their default values until Initialize has loaded them from the
        /// repository.
        /// </summary>
        private System.Drawing.Color _alternateEstimateActivityColor;
        private System.Drawing.Color _alternatePhysicalActivityColor;
        private System.Drawing.Color _estimateActivityColor;
        private System.Drawing.Color _hearingActivityColor;
        private System.Drawing.Color _physicalActivityColor;
        private bool _shouldShowAverageDataLegend;
        private NormeVanCategory _chartType;
        private System.Drawing.Color _socialActivityColor;
        private System.Drawing.Color _stepCounterColor;
        private WellbeingData _wellbeingHistoricData;

        /// <summary>
        /// Set by Update and read by GenerateEntries to choose which records to chart and whether
        /// to highlight the last one.
        /// </summary>
        protected HistoricPeriod CurrentHistorySelection;
        protected double MobileDeviceDensity;
        protected System.Drawing.Color SecondaryTextColor;

        public IAsyncCommand AverageDataInfoIconCommand { get; private set; }

        public WellbeingData WellbeingHistoricData
        {
            get => _wellbeingHistoricData;
            set => SetValue(ref _wellbeingHistoricData, value);
        }

        public bool ShouldShowAverageDataLegend
        {
            get => _shouldShowAverageDataLegend;
            set => SetValue(ref _shouldShowAverageDataLegend, value);
        }

        /// <summary>
        /// Notifies, since the history view picks its legend by it after the content view model is
        /// bound.
        /// </summary>
        public NormeVanCategory ChartType
        {
            get => _chartType;
            set => SetValue(ref _chartType, value);
        }

        protected HistoryContentViewModel(IUiThreadService uiThreadService,
            ILocalizationService localizationService,
            IDeviceInformationService deviceInformationService,
            IColorRepository colorRepository,
            IPopupNavigationService popupNavigationService,
            IDateTimeProvider dateTimeProvider,
            ICultureInfoService cultureInfoService,
            InfoPopupViewModel infoPopupViewModel)
            : base(uiThreadService)
        {
            _localizationService = localizationService;
            ColorRepository = colorRepository;
            DateTimeProvider = dateTimeProvider;
            _cultureInfoService = cultureInfoService;
            _popupNavigationService = popupNavigationService;
            _infoPopupViewModel = infoPopupViewModel;
            // A missing service or a small device gives a density of 1. Otherwise the main display
            // density reported by the service is used.
            MobileDeviceDensity = deviceInformationService != null && !deviceInformationService.IsSmallDevice()
                ? deviceInformationService.GetDeviceMainDisplayDensity()
                : 1;

            InitializeCommands();
        }

        private void InitializeCommands()
        {
            // The shared info popup view model is filled with the localized title and content
            // before being shown, because the popup reads both from that same instance.
            AverageDataInfoIconCommand = new AsyncCommand(async _ =>
            {
                _infoPopupViewModel.InitializeInfoPopup(
                    _localizationService.GetLocalizedString("WellbeingNormeVan_Average_Data_Info_Title"),
                    _localizationService.GetLocalizedString("WellbeingNormeVan_Average_Data_Info_Content"));
                await _popupNavigationService.ShowPopupAsync(NavigationPaths.InfoPopup, _infoPopupViewModel);
            });
        }

        /// <summary>
        /// The colours are awaited one after another. Virtual, so subclasses can load extra
        /// resources after calling this.
        /// </summary>
        public virtual async Task Initialize(NormeVanCategory normeVanCategory)
        {
            ChartType = normeVanCategory;
            SecondaryTextColor = await ColorRepository.Retrieve(ColorKeys.Global_SecondaryTextColor);
            _estimateActivityColor = await ColorRepository.Retrieve(ColorKeys.History_EstimatedActivityColor);
            _alternateEstimateActivityColor = await ColorRepository.Retrieve(ColorKeys.History_AlternateEstimatedActivityColor);
            _physicalActivityColor = await ColorRepository.Retrieve(ColorKeys.History_ModerateActivity_Chart_Legend_PrimaryColor);
            _alternatePhysicalActivityColor = await ColorRepository.Retrieve(ColorKeys.History_FastActivity_Chart_Legend_PrimaryColor);
            _socialActivityColor = await ColorRepository.Retrieve(ColorKeys.History_SocialActivity_Chart_Legend_PrimaryColor);
            _hearingActivityColor = await ColorRepository.Retrieve(ColorKeys.History_HearingActivity_Chart_Legend_PrimaryColor);
            _stepCounterColor = await ColorRepository.Retrieve(ColorKeys.History_Steps_Chart_Legend_PrimaryColor);
        }

        /// <summary>
        /// A null record throws ArgumentNullException. A period without a case below throws
        /// InvalidEnumArgumentException.
        /// </summary>
        protected string GenerateXAxisLabelForHistoryEntry(ActivityRecord activityRecord, HistoricPeriod historicPeriod)
        {
            if (activityRecord == null)
            {
                throw new ArgumentNullException();
            }

            switch (historicPeriod)
            {
                case HistoricPeriod.ThreeTimesOfToday:
                    return GenerateThreeTimesOfTodayLabel(activityRecord);

                case HistoricPeriod.LastSevenDays:
                    return GenerateLastSevenDaysLabel(activityRecord);

                case HistoricPeriod.LastFourWeeks:
                    return GenerateCalendarWeekLabel(activityRecord);

                case HistoricPeriod.LastTwelveMonths:
                    return GenerateLastTwelveMonthsLabel(activityRecord);

                default:
                    throw new InvalidEnumArgumentException(nameof(historicPeriod), (int) historicPeriod, typeof(HistoricPeriod));
            }
        }

        /// <summary>
        /// "ddd" gives the abbreviated day name of the period start, in the culture returned by
        /// GetCultureInfoOrFallbackForArabic.
        /// </summary>
        internal string GenerateLastSevenDaysLabel(ActivityRecord activityRecord)
        {
            var cultureInfo = _cultureInfoService.GetCultureInfoOrFallbackForArabic();
            return activityRecord.PeriodStart.ToString("ddd", cultureInfo);
        }

        internal string GenerateLastTwelveMonthsLabel(ActivityRecord activityRecord)
        {
            var cultureInfo = _cultureInfoService.GetCurrentCulture();
            // For zh, ja and ar, a record starting in March is labelled "3".
            if (cultureInfo.TwoLetterISOLanguageName == ChineseCultureName ||
                cultureInfo.TwoLetterISOLanguageName == JapaneseCultureName ||
                cultureInfo.TwoLetterISOLanguageName == ArabicCultureName)
            {
                return activityRecord.PeriodStart.Month.ToString();
            }

            // Other cultures take only the first character of the abbreviated month name, e.g.
            // "Mar" becomes "M". Months whose names share a first letter therefore get the same
            // label.
            var monthString = activityRecord.PeriodStart.ToString("MMM", cultureInfo);
            return monthString.Substring(0, 1);
        }

        private string GenerateThreeTimesOfTodayLabel(ActivityRecord activityRecord)
        {
            var cultureInfo = _cultureInfoService.GetCultureInfoOrFallbackForArabic();
            // The period start hour picks the label. For example, 9 gives morning, 12 and 17 give
            // afternoon, and 18 gives evening.
            if (activityRecord.PeriodStart.Hour < NoonHour)
            {
                return _localizationService.GetLocalizedStringByExplicitCultureInfo(cultureInfo,
                    "WellbeingNormeVan_HistoryChart_Period_Morning");
            }

            if (activityRecord.PeriodStart.Hour >= NoonHour && activityRecord.PeriodStart.Hour < EveningHour)
            {
                return _localizationService.GetLocalizedStringByExplicitCultureInfo(cultureInfo,
                    "WellbeingNormeVan_HistoryChart_Period_Afternoon");
            }

            return _localizationService.GetLocalizedStringByExplicitCultureInfo(cultureInfo,
                "WellbeingNormeVan_HistoryChart_Period_Evening");
        }

        /// <summary>
        /// Weekly labels show the period start as a short date without the year, formatted by the
        /// ToShortDateWithoutYear extension.
        /// </summary>
        private static string GenerateCalendarWeekLabel(ActivityRecord currentHistoryEntry) =>
            currentHistoryEntry.PeriodStart.ToShortDateWithoutYear();

        public async Task Update(
            WellbeingData wellbeingData,
            Action<Chart> setActivityChart,
            HistoricPeriod historicPeriodValue)
        {
            // The data and the period must be stored before PrepareActivityChart runs, because
            // subclasses read them back through GenerateEntries.
            WellbeingHistoricData = wellbeingData;

            CurrentHistorySelection = historicPeriodValue;
            // The flag is cleared here so that only the GenerateEntries calls of this update can
            // turn it back on.
            ShouldShowAverageDataLegend = false;
            PrepareActivityChart(WellbeingHistoricData, CurrentHistorySelection);
            // The chart is drawn only after preparation and is then passed out through the
            // callback rather than returned.
            var chart = await DrawActivityChart();
            setActivityChart(chart);
        }

        protected abstract Entry GenerateSingleEntry(ActivityRecord activityRecord, bool isHighlightedEntry,
            Activity activity);
        protected abstract void PrepareActivityChart(WellbeingData wellbeingData, HistoricPeriod historicPeriod);
        protected abstract Task<Chart> DrawActivityChart();

        protected ObservableCollection<Entry> GenerateEntries(Activity activity)
        {
            // Records come from the stored data, filtered by the current period and the given
            // activity.
            var currentHistoryEntries = WellbeingHistoricData.ForHistoricPeriod(CurrentHistorySelection, activity);
            var entries = new ObservableCollection<Entry>(
                currentHistoryEntries
                    .Select(entry =>
                        GenerateSingleEntry(entry, entry.Equals(currentHistoryEntries.Last()) &&
                                                   CurrentHistorySelection != HistoricPeriod.ThreeTimesOfToday, activity))
                    .ToList());

            // A zero-valued entry with reduced-opacity secondary text is always appended, so the
            // chart gets one more entry than there are records.
            entries.Add(new Entry(0) {TextColor = SecondaryTextColor.ToSKColor().WithAlpha(ReducedOpacity)});
            // The OR keeps the flag set once any call during this update has found an estimated
            // record, so several activities can be charted without one call clearing another's
            // result.
            ShouldShowAverageDataLegend =
                ShouldShowAverageDataLegend || currentHistoryEntries.Any(x => x.IsEstimated);

            return entries;
        }

        /// <summary>
        /// Estimated records take the estimate colour, or its alternate for ModerateMovement,
        /// whatever the activity. A null record is treated as not estimated. Activities without a
        /// case throw InvalidEnumArgumentException.
        /// </summary>
        protected SKColor SelectActivityBarColor(ActivityRecord activityRecord, Activity activity)
        {
            System.Drawing.Color barColor;

            if (activityRecord != null && activityRecord.IsEstimated)
            {
                barColor = activity == Activity.ModerateMovement
                    ? _alternateEstimateActivityColor
                    : _estimateActivityColor;
            }
            else
            {
                switch (activity)
                {
                    case Activity.Wearing:
                        barColor = _hearingActivityColor;
                        break;
                    case Activity.ModerateMovement:
                        barColor = _physicalActivityColor;
                        break;
                    case Activity.FastMovement:
                        barColor = _alternatePhysicalActivityColor;
                        break;
                    case Activity.Social:
                        barColor = _socialActivityColor;
                        break;
                    case Activity.Steps:
                        barColor = _stepCounterColor;
                        break;
                    default:
                        throw new InvalidEnumArgumentException(nameof(activity), (int) activity, typeof(Activity));
                }
            }

            return barColor.ToSKColor();
        }

    }
}
