/*
 * Drives the wellbeing main menu. It holds four activity tile view models and the info banner,
 * forwards each wellbeing data update to every tile, and tracks the last-sync text and the readout
 * state from the data updating service. Initialize must run before the menu is useful: it runs the
 * base setup, migrates target goals, initializes the tiles, checks the sync reminder, subscribes
 * to sync events, and reads whether the step counter and own voice detection apply. It then asks
 * for fresh data and records a visit event. The step counter answer comes from the hearing aids
 * when they respond and from the stored configuration otherwise.
 */
using System;
using System.Threading.Tasks;
using Component.Command;
using Component.Contracts;
using Component.Contracts.Commands;
using Component.Contracts.Models;
using Component.HearingAidConnection.Abstractions;
using Component.Wellbeing.Contracts.Models;
using Component.Wellbeing.Contracts.Services;
using Component.Wellbeing.NormeVan.Helper;
using Component.Wellbeing.NormeVan.Interfaces;
using Component.Wellbeing.NormeVan.Models;
using Component.Wellbeing.NormeVan.Services;
using Component.Wellbeing.NormeVan.ViewModel.Menu;
using Microsoft.Extensions.Logging;
using RENBEVIA.Foundation.TaskExtension;

namespace Component.Wellbeing.NormeVan.ViewModel
{
    /// <summary>
    /// The wellbeing main menu: the last-sync label, the sync reminder banner and one tile per
    /// activity, each leading to its dashboard. The step tile shows only when the hearing aids
    /// count steps, the social tile only when own voice detection is active.
    /// </summary>
    public class MainMenuViewModel : BaseDashboardViewModel
    {
        private readonly IDataTrackingService _dataTrackingService;
        private readonly ISyncReminderService _syncReminderService;
        private readonly IDataUpdatingInformationService _dataUpdatingInformationService;
        private readonly IMigrateTargetGoalSettings _migrateTargetGoalSettings;
        private readonly IHearingSystemFacade _hearingSystemFacade;
        private readonly IConfigurationService _configurationService;
        private readonly ILogger _logger;
        /// <summary>
        /// The bound label text, set by the first read in Initialize and by both sync events.
        /// </summary>
        private string _lastSync;
        private bool _isDataReadoutInProgress;
        /// <summary>
        /// Set once per Initialize call; Update does not refresh it.
        /// </summary>
        private bool _showStepCounter;
        /// <summary>
        /// Like ShowStepCounter, this is set only in Initialize.
        /// </summary>
        private bool _shouldShowSocialActivity;

        public MainMenuViewModel(IUiThreadService uiThreadService,
            IWellbeingDataService wellbeingDataService,
            IConnectionStateProvider connectionStateProvider,
            IHearingSystemFeatureService hearingSystemFeatureService,
            IDataTrackingService dataTrackingService,
            IApplicationLifecycle applicationLifecycle,
            ILocalizationService localizationService,
            ILogger<MainMenuViewModel> logger,
            IConfigurationService configurationService,
            ISyncReminderService syncReminderService,
            IDataUpdatingInformationService dataUpdatingInformationService,
            IMigrateTargetGoalSettings migrateTargetGoalSettings,
            IHearingSystemFacade hearingSystemFacade,
            InfoBannerViewModel infoBannerViewModel,
            StepCounterMenuTileViewModel stepsCounterTileViewModel,
            MovementMenuTileViewModel movementTileViewModel,
            HearingActivityMenuTileViewModel hearingTileViewModel,
            SocialMenuTileViewModel socialTileViewModel)
            // The menu has no history chart.
            : base(uiThreadService, wellbeingDataService, connectionStateProvider, hearingSystemFeatureService, dataTrackingService, applicationLifecycle, null, localizationService, logger)
        {
            _dataTrackingService = dataTrackingService;
            _configurationService = configurationService;
            _syncReminderService = syncReminderService;
            _dataUpdatingInformationService = dataUpdatingInformationService;
            _migrateTargetGoalSettings = migrateTargetGoalSettings;
            _hearingSystemFacade = hearingSystemFacade;
            _logger = logger;
            InfoBannerViewModel = infoBannerViewModel;
            StepsCounterTileViewModel = stepsCounterTileViewModel;
            MovementTileViewModel = movementTileViewModel;
            HearingTileViewModel = hearingTileViewModel;
            SocialTileViewModel = socialTileViewModel;
            // The command ignores its parameter and only asks the service to show the popup.
            ShowDataUpdatePopupCommand = new AsyncCommand(_ => _dataUpdatingInformationService.ShowDataUpdateInformationPopup());
        }

        public InfoBannerViewModel InfoBannerViewModel { get; }

        public StepCounterMenuTileViewModel StepsCounterTileViewModel { get; }

        public MovementMenuTileViewModel MovementTileViewModel { get; }

        public HearingActivityMenuTileViewModel HearingTileViewModel { get; }

        public SocialMenuTileViewModel SocialTileViewModel { get; }

        public IAsyncCommand ShowDataUpdatePopupCommand { get; }

        /// <summary>
        /// The humanized time of the last readout, or the updating text while one runs.
        /// </summary>
        public string LastSync
        {
            get => _lastSync;
            set => SetValue(ref _lastSync, value);
        }

        public bool IsDataReadoutInProgress
        {
            get => _isDataReadoutInProgress;
            set => SetValue(ref _isDataReadoutInProgress, value);
        }

        public bool ShowStepCounter
        {
            get => _showStepCounter;
            set => SetValue(ref _showStepCounter, value);
        }

        public bool ShouldShowSocialActivity
        {
            get => _shouldShowSocialActivity;
            set => SetValue(ref _shouldShowSocialActivity, value);
        }

        public override async Task Initialize()
        {
            // The base setup runs first, and the tiles are then initialized one at a time, each
            // awaited before the next starts.
            await base.Initialize();
            // Goals never set are filled before the tiles read them.
            await _migrateTargetGoalSettings.Migrate();
            await StepsCounterTileViewModel.Initialize();
            await MovementTileViewModel.Initialize();
            await HearingTileViewModel.Initialize();
            await SocialTileViewModel.Initialize();
            // The banner view model is handed to the sync reminder check after the tiles are
            // ready.
            await _syncReminderService.CheckAndSetSyncReminder(InfoBannerViewModel);

            // The service lives as long as this singleton, so the handlers stay; removing them
            // first keeps repeated Initialize calls from subscribing twice.
            _dataUpdatingInformationService.DataUpdateChanged -= OnDataUpdateChanged;
            _dataUpdatingInformationService.DataUpdateChanged += OnDataUpdateChanged;
            _dataUpdatingInformationService.LastSyncChanged -= OnLastSyncChanged;
            _dataUpdatingInformationService.LastSyncChanged += OnLastSyncChanged;
            // The value is read after subscribing, so a change raised in between is not lost; if
            // the handler has already written a value, this read only replaces it with the
            // service's latest one.
            LastSync = await _dataUpdatingInformationService.GetLatestSyncValue();
            IsDataReadoutInProgress = _dataUpdatingInformationService.IsDataReadoutInProgress();

            ShowStepCounter = await IsStepCounterSupported();
            // With no feature object, the null-conditional comparison is false and the social tile
            // stays hidden.
            ShouldShowSocialActivity = OvdFeature?.Status == FeatureStatus.Active;

            // Because of ConfigureAwait(false), the tracking call that follows may run off the UI
            // thread.
            await WellbeingDataService.RefreshData().ConfigureAwait(false);
            await _dataTrackingService.TrackEvent(new DataTrackingEvent(DataTrackingEvents.WellbeingNormeVan)
            {
                {DataTrackingFieldNames.NormeVanDashboardVisited, string.Empty}
            });
        }

        public override void Update(WellbeingData wellbeingData)
        {
            // Each tile update is started without being awaited, so Update returns before the
            // tiles finish and their completion order is not fixed.
            StepsCounterTileViewModel.Update(wellbeingData).AsFireAndForget();
            MovementTileViewModel.Update(wellbeingData).AsFireAndForget();
            HearingTileViewModel.Update(wellbeingData).AsFireAndForget();
            SocialTileViewModel.Update(wellbeingData).AsFireAndForget();
        }

        /// <summary>
        /// Asks the hearing aids and keeps their answer in StepCounterFeatureEnabled; while they
        /// cannot be asked, the kept answer counts.
        /// </summary>
        private async Task<bool> IsStepCounterSupported()
        {
            try
            {
                // A successful answer is stored so that a later failure can fall back on it.
                var isSupported = await _hearingSystemFacade.IsStepCounterSupported();
                await _configurationService.SetConfiguration(ConfigurationKeys.StepCounterFeatureEnabled, isSupported);
                return isSupported;
            }
            catch (Exception e)
            {
                // A failure is only logged as a warning, and the menu still gets a value from the
                // stored answer.
                _logger.LogWarning(e, "Step counter support could not be read from the hearing aids");
                return await _configurationService.GetConfiguration(ConfigurationKeys.StepCounterFeatureEnabled);
            }
        }

        private void OnDataUpdateChanged(object sender, DataUpdateChangedEventArgs e)
        {
            // The label text comes from the event, while the readout state is asked of the service
            // again.
            LastSync = e.DataUpdatingLabelValue;
            IsDataReadoutInProgress = _dataUpdatingInformationService.IsDataReadoutInProgress();
        }

        private void OnLastSyncChanged(object sender, LastSyncChangedEventArgs e)
        {
            // Only the label changes here; the readout flag keeps its value until the next
            // DataUpdateChanged.
            LastSync = e.LastSync;
        }
    }
}
