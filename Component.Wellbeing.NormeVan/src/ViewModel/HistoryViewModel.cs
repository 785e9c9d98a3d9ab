/*
 * Shows the history chart for one activity category and switches between history periods.
 * Initialize maps the category to a concrete content view model type, resolves it from the service
 * container and initializes it, then checks guest mode to choose the starting period. Update
 * stores the data and has the content view model redraw on the UI thread. The content view model
 * hands back the finished chart through the SetActivityChart callback, which sets
 * ActivityChartView. The period-change command and Update both depend on Initialize having run
 * first.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Component.Command;
using Component.Contracts;
using Component.Contracts.Commands;
using Component.Contracts.Models;
using Component.Wellbeing.NormeVan.Helper;
using Component.Wellbeing.NormeVan.Services;
using Component.Wellbeing.NormeVan.ViewModel.HearingActivity;
using Component.Wellbeing.NormeVan.ViewModel.PhysicalActivity;
using Component.Wellbeing.NormeVan.ViewModel.SocialActivity;
using Component.Wellbeing.NormeVan.ViewModel.StepCounter;
using Component.Wellbeing.Contracts.Models;
using Microcharts;

namespace Component.Wellbeing.NormeVan.ViewModel
{
    /// <summary>
    /// Hosts the period selector and chart for one activity-health category, limiting guests to
    /// today's data.
    /// </summary>
    public class HistoryViewModel : ViewModelBase
    {
        /// <summary>
        /// Used only by the period-change command, to record each accepted selection under a name
        /// that depends on the category.
        /// </summary>
        private readonly IDataTrackingService _dataTrackingService;
        private readonly IGuestModeService _guestModeService;
        /// <summary>
        /// Defaults to LastSevenDays through the shorter constructor and is read only once, in
        /// Initialize.
        /// </summary>
        private readonly HistoricPeriod _initialLoggedInHistorySelection;

        /// <summary>
        /// Written only through SetActivityChart, which the content view model calls once it has
        /// drawn a chart.
        /// </summary>
        private Chart _activityChart;
        private NormeVanCategory _currentNormeVanCategory;
        private HistoricPeriod _currentHistorySelection;
        private bool _guestModeActive;
        private HistoryContentViewModel _historyContentViewModel;
        private WellbeingData _wellBeingHistoricData;

        public WellbeingData WellbeingHistoricData
        {
            get => _wellBeingHistoricData;
            set => SetValue(ref _wellBeingHistoricData, value);
        }

        public Chart ActivityChartView
        {
            get => _activityChart;
            set => SetValue(ref _activityChart, value);
        }

        /// <summary>
        /// Passed to the content view model on each Update; setting this property alone does not
        /// redraw the chart.
        /// </summary>
        public HistoricPeriod CurrentHistorySelection
        {
            get => _currentHistorySelection;
            set => SetValue(ref _currentHistorySelection, value);
        }

        public IAsyncCommand<HistoricPeriod> HandlePeriodChange { get; private set; }

        /// <summary>
        /// Stays null until Initialize assigns it, and the null-conditional call in Update skips
        /// the redraw in the meantime.
        /// </summary>
        public HistoryContentViewModel HistoryContentViewModel
        {
            get => _historyContentViewModel;
            set => SetValue(ref _historyContentViewModel, value);
        }

        public bool GuestModeActive
        {
            get => _guestModeActive;
            set => SetValue(ref _guestModeActive, value);
        }

        public HistoryViewModel(
            IUiThreadService uiThreadService,
            IDataTrackingService dataTrackingService,
            IGuestModeService guestModeService
        ) : this(uiThreadService, dataTrackingService, guestModeService, HistoricPeriod.LastSevenDays)
        {
        }

        /// <summary>
        /// The initial selection is used only for logged-in users; guests always start on today.
        /// </summary>
        public HistoryViewModel(
            IUiThreadService uiThreadService,
            IDataTrackingService dataTrackingService,
            IGuestModeService guestModeService,
            HistoricPeriod initialHistoricSelection) : base(uiThreadService)
        {
            _dataTrackingService = dataTrackingService;
            _initialLoggedInHistorySelection = initialHistoricSelection;
            _guestModeService = guestModeService;
            InitializeCommands();
        }

        public virtual async Task Initialize(NormeVanCategory normeVanCategory)
        {
            _currentNormeVanCategory = normeVanCategory;
            var historyContentViewModelType = GetTypeOfHistoryContentViewModel(normeVanCategory);
            // The content view model is resolved from the service container per category, so each
            // concrete type must be registered there.
            HistoryContentViewModel =
                (HistoryContentViewModel) Startup.ServiceProvider.GetService(historyContentViewModelType);
            // Awaited so the content view model has loaded its colors before the guest check runs
            // and the starting period is set.
            await HistoryContentViewModel.Initialize(normeVanCategory);
            GuestModeActive = await _guestModeService.IsInGuestMode();

            // Set after the guest check so a guest never briefly starts on a period they cannot
            // view.
            CurrentHistorySelection = GuestModeActive
                ? HistoricPeriod.ThreeTimesOfToday
                : _initialLoggedInHistorySelection;
        }

        /// <summary>
        /// Maps each of the four categories to its content view model type; any other value throws,
        /// so Initialize fails before HistoryContentViewModel is assigned.
        /// </summary>
        private static Type GetTypeOfHistoryContentViewModel(NormeVanCategory normeVanCategory)
        {
            Type viewModelType;
            switch (normeVanCategory)
            {
                case NormeVanCategory.PhysicalActivity:
                    viewModelType = typeof(PhysicalActivityHistoryContentViewModel);
                    break;
                case NormeVanCategory.SocialActivity:
                    viewModelType = typeof(SocialActivityHistoryContentViewModel);
                    break;
                case NormeVanCategory.HearingActivity:
                    viewModelType = typeof(HearingActivityHistoryContentViewModel);
                    break;
                case NormeVanCategory.StepCounter:
                    viewModelType = typeof(StepCounterHistoryContentViewModel);
                    break;
                default:
                    throw new InvalidEnumArgumentException(nameof(normeVanCategory), (int) normeVanCategory, typeof(NormeVanCategory));
            }

            return viewModelType;
        }

        public void Update(WellbeingData wellbeingData)
        {
            // Stored in the property because the UI-thread lambda reads the property when it runs,
            // together with the current selection, rather than a captured argument.
            WellbeingHistoricData = wellbeingData;
            // The content update is started on the UI thread without awaiting, so callers return
            // before the chart is redrawn.
            UiThreadService.ExecuteOnUiThread(() => { HistoryContentViewModel?.Update(WellbeingHistoricData, SetActivityChart, CurrentHistorySelection); });
        }

        /// <summary>
        /// Passed to the content view model as a callback, which calls it with the chart returned
        /// by DrawActivityChart.
        /// </summary>
        private void SetActivityChart(Chart chart)
        {
            ActivityChartView = chart;
        }

        private void InitializeCommands()
        {
            // The parameter is the period the user picked; the guest check decides whether it is
            // applied.
            HandlePeriodChange = new AsyncCommand<HistoricPeriod>(
                async historicPeriod =>
                {
                    // Guests selecting any period other than today get the login popup and the
                    // selection stays unchanged.
                    if (GuestModeActive && historicPeriod != HistoricPeriod.ThreeTimesOfToday)
                    {
                        await _guestModeService.ShowGuestModePopup();
                    }
                    else
                    {
                        CurrentHistorySelection = historicPeriod;
                        // For example, choosing LastFourWeeks in the step counter category records
                        // "StepCounterHistoricPeriodChange" with the value LastFourWeeks under
                        // this event.
                        var dataTrackingEvent = new DataTrackingEvent("WellbeingNormeVan");
                        // The tracking name depends on the category set in Initialize, so this
                        // command must not run before Initialize.
                        dataTrackingEvent.Add(GetDataTrackingName(), CurrentHistorySelection);
                        // Tracking is awaited before the redraw starts, so the chart changes only
                        // after the event has been sent.
                        await _dataTrackingService.TrackEvent(dataTrackingEvent);
                        // Redraws from the data already held; no new data is fetched for the new
                        // period.
                        Update(WellbeingHistoricData);
                    }
                });
        }

        /// <summary>
        /// Returns one fixed tracking key per category; any other category throws, which ends the
        /// command after the new selection has already been set.
        /// </summary>
        private string GetDataTrackingName()
        {
            switch (_currentNormeVanCategory)
            {
                case NormeVanCategory.PhysicalActivity:
                    return "PhysicalActivityHistoricPeriodChange";
                case NormeVanCategory.SocialActivity:
                    return "SocialActivityHistoricPeriodChange";
                case NormeVanCategory.HearingActivity:
                    return "HearingActivityHistoricPeriodChange";
                case NormeVanCategory.StepCounter:
                    return "StepCounterHistoricPeriodChange";
                default:
                    throw new InvalidEnumArgumentException(
                        nameof(_currentNormeVanCategory), (int)_currentNormeVanCategory, typeof(NormeVanCategory));
            }
        }
    }
}
