/*
 * Runs the step counter dashboard page, with a step tile, a distance-and-calories tile, a history
 * view and a step-target settings view. Initialize first runs the base setup, then reads the
 * feature requirements to decide whether the distance tile is shown. After that it initializes
 * every child for the step counter, refreshes wellbeing data and logs a page-visit tracking event.
 * Update passes each new data set on to all four children.
 */
using System.Threading.Tasks;
using Component.Wellbeing.NormeVan.Helper;
using Component.Contracts;
using Component.Contracts.Models;
using Component.HearingAidConnection.Abstractions;
using Component.Wellbeing.Contracts.Services;
using Component.Wellbeing.NormeVan.Interfaces;
using Microsoft.Extensions.Logging;
using Component.Wellbeing.Abstractions.Models;
using Component.Wellbeing.Contracts.Models;

namespace Component.Wellbeing.NormeVan.ViewModel.StepCounter
{
    public class StepCounterDashboardViewModel: BaseDashboardViewModel
    {
        private TileViewModel _stepCounter;
        private TileViewModel _distanceAndCalories;
        /// <summary>
        /// Target-settings child; it receives the same wellbeing data as the tiles on every Update.
        /// </summary>
        private StepTargetSettingViewModel _targetSettingsViewModel; 
        private readonly IDataTrackingService _dataTrackingService;
        /// <summary>
        /// This service is queried once per Initialize to decide whether the distance-and-calories
        /// tile is visible.
        /// </summary>
        private readonly IWellbeingFeatureRequirementsService _requirementsService;

        public TileViewModel StepCounter
        {
            get => _stepCounter;
            set => SetValue(ref _stepCounter, value);
        }

        public TileViewModel DistanceAndCalories
        {
            get => _distanceAndCalories;
            set => SetValue(ref _distanceAndCalories, value);
        }
        
        public StepTargetSettingViewModel TargetSettingsViewModel
        {
            get => _targetSettingsViewModel;
            set => SetValue(ref _targetSettingsViewModel, value);
        }
        public StepCounterDashboardViewModel(IUiThreadService uiThreadService, IDataTrackingService dataTrackingService, 
            IHearingSystemFeatureService hearingSystemFeatureService, IConnectionStateProvider connectionStateProvider, IWellbeingDataService wellbeingDataService, IApplicationLifecycle applicationLifecycle,
            TileViewModel stepCounterTile, TileViewModel distanceAndCalories, HistoryViewModel historyViewModel, StepTargetSettingViewModel targetSettingsViewModel, ILocalizationService localizationService,
            ILogger<StepCounterDashboardViewModel> logger,IWellbeingFeatureRequirementsService requirementsService ) 
            : base(uiThreadService, wellbeingDataService, connectionStateProvider, hearingSystemFeatureService, dataTrackingService, applicationLifecycle, historyViewModel, localizationService, logger)
        {
            // Each child is set through its property so that bindings are notified. Initialize and
            // Update use all of them without checking for null.
            StepCounter = stepCounterTile;
            TargetSettingsViewModel = targetSettingsViewModel;
            DistanceAndCalories = distanceAndCalories;
            _dataTrackingService = dataTrackingService;
            _requirementsService = requirementsService;
        }        

        public override async Task Initialize()
        {
            await base.Initialize();

            WellbeingFeatureRequirements featureRequirements = await _requirementsService.GetWellbeingFeatureRequirements();  

            // Visibility is set before the tile is initialized, so the tile already knows its
            // state while it initializes.
            DistanceAndCalories.IsTileVisible = featureRequirements.IsDistanceAndCalorieTrackingAvailable;

            // The children are initialized one after another, in order: both tiles, then history,
            // then target settings.
            await StepCounter.Initialize(TileType.StepCounter);
            await DistanceAndCalories.Initialize(TileType.DistanceAndCalories);
            await HistoryViewModel.Initialize(NormeVanCategory.StepCounter);
            await TargetSettingsViewModel.Initialize(NormeVanCategory.StepCounter);

            // ConfigureAwait(false) lets the tracking call below continue off the captured
            // context.
            await WellbeingDataService.RefreshData().ConfigureAwait(false);

            await _dataTrackingService.TrackEvent(new DataTrackingEvent("WellbeingNormeVan")
            {
                {"StepCounterPageVisited", string.Empty}
            });
        }

        /// <summary>
        /// The distance tile is updated even when it is hidden. Only its IsTileVisible flag depends
        /// on the feature requirements.
        /// </summary>
        public override void Update(WellbeingData wellbeingData)
        {
            StepCounter.Update(wellbeingData);
            DistanceAndCalories.Update(wellbeingData);
            HistoryViewModel.Update(wellbeingData);
            TargetSettingsViewModel.Update(wellbeingData);
        }
    }
}
