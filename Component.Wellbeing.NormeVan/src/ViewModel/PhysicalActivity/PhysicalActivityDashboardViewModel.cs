/*
 * Drives the physical activity dashboard: it takes two tiles, a banner and target settings from
 * its caller, initializes them for the physical activity category, and passes each new
 * WellbeingData on to the children that take updates. The debug command is only created inside
 * Initialize, so it is null until Initialize has run. A hidden debug menu opens as a popup when
 * that command runs five times with no Update in between, because Update sets the tap counter back
 * to zero.
 */
using System.Threading.Tasks;
using Component.Command;
using Component.Contracts;
using Component.Contracts.Commands;
using Component.Contracts.Models;
using Component.Wellbeing.NormeVan.Helper;
using Component.Wellbeing.NormeVan.ViewModel;
using Component.Wellbeing.Contracts;
using Component.Wellbeing.Contracts.Models;
using Component.Wellbeing.Contracts.Services;
using Microsoft.Extensions.Logging;
using Component.HearingAidConnection.Abstractions;

namespace Component.Wellbeing.NormeVan.ViewModel.PhysicalActivity
{
    public class PhysicalActivityDashboardViewModel : BaseDashboardViewModel
    {
        private readonly IDataTrackingService _dataTrackingService;
        private readonly DebugMenuViewModel _debugMenuViewModel;
        private readonly IPopupNavigationService _popupNavigationService;

        private TileViewModel _details;
        private InfoBannerViewModel _infoBannerViewModel;
        private TileViewModel _movement;
        /// <summary>
        /// Counts debug command runs since the last Update.
        /// </summary>
        private int _numberOfTaps;
        private IAsyncCommand _showWellbeingDebugMenuCommand;
        private ActivityTargetSettingsViewModel _targetSettingsViewModel;
        private WellbeingData _wellbeingData;
        private const int RequiredDebugMenuTaps = 5;

        public TileViewModel Movement
        {
            get => _movement;
            set => SetValue(ref _movement, value);
        }

        public TileViewModel Details
        {
            get => _details;
            set => SetValue(ref _details, value);
        }

        public InfoBannerViewModel InfoBannerViewModel
        {
            get => _infoBannerViewModel;
            set => SetValue(ref _infoBannerViewModel, value);
        }

        public ActivityTargetSettingsViewModel TargetSettingsViewModel
        {
            get => _targetSettingsViewModel;
            set => SetValue(ref _targetSettingsViewModel, value);
        }

        public IAsyncCommand ShowWellbeingDebugMenuCommand
        {
            get => _showWellbeingDebugMenuCommand;
            set => SetValue(ref _showWellbeingDebugMenuCommand, value);
        }

        public WellbeingData WellbeingData
        {
            get => _wellbeingData;
            set => SetValue(ref _wellbeingData, value);
        }

        public PhysicalActivityDashboardViewModel(IUiThreadService uiThreadService,
            IDataTrackingService dataTrackingService,
            IHearingSystemFeatureService hearingSystemFeatureService,
            IConnectionStateProvider connectionStateProvider,
            IWellbeingDataService wellbeingDataService,
            IApplicationLifecycle applicationLifecycle,
            TileViewModel physicalActivityTileViewModel,
            HistoryViewModel historyViewModel,
            InfoBannerViewModel infoBannerViewModel,
            ActivityTargetSettingsViewModel targetSettingsViewModel,
            ILocalizationService localizationService,
            ILogger<PhysicalActivityDashboardViewModel> logger,
            IPopupNavigationService popupNavigationService,
            DebugMenuViewModel debugMenuViewModel,
            TileViewModel physicalActivityDetailsTileViewModel)
            : base(uiThreadService, wellbeingDataService, connectionStateProvider, hearingSystemFeatureService, dataTrackingService, applicationLifecycle, historyViewModel, localizationService, logger)
        {
            Movement = physicalActivityTileViewModel;
            Details = physicalActivityDetailsTileViewModel;
            InfoBannerViewModel = infoBannerViewModel;
            TargetSettingsViewModel = targetSettingsViewModel;
            _dataTrackingService = dataTrackingService;
            _popupNavigationService = popupNavigationService;
            _debugMenuViewModel = debugMenuViewModel;
        }

        /// <summary>
        /// The base initialization runs first. Then the command is created and each child is
        /// initialized with its tile type or category. A data refresh is requested after that, and
        /// the page visit is tracked last.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();
            InitializeCommands();
            await Movement.Initialize(TileType.Movement);
            await Details.Initialize(TileType.DetailedMovement);
            await HistoryViewModel.Initialize(NormeVanCategory.PhysicalActivity);
            await InfoBannerViewModel.Initialize(NormeVanCategory.PhysicalActivity);
            await TargetSettingsViewModel.Initialize(NormeVanCategory.PhysicalActivity);
            // The refresh is requested only after the tiles, history, banner and target settings
            // above have all been initialized.
            await WellbeingDataService.RefreshData().ConfigureAwait(false);
            var dataTrackingEvent = new DataTrackingEvent("WellbeingNormeVan");
            // The event carries only its name as a key; its value is an empty string.
            dataTrackingEvent.Add("PhysicalActivityPageVisited", string.Empty);
            await _dataTrackingService.TrackEvent(dataTrackingEvent);
        }

        /// <summary>
        /// The same data goes to the movement tile, the details tile, history and target settings;
        /// the info banner receives nothing here. Zeroing the tap count means the five taps that
        /// open the debug menu must all fall between two updates.
        /// </summary>
        public override void Update(WellbeingData wellbeingData)
        {
            WellbeingData = wellbeingData;
            Movement.Update(WellbeingData);
            Details.Update(WellbeingData);
            HistoryViewModel.Update(WellbeingData);
            TargetSettingsViewModel.Update(WellbeingData);
            _numberOfTaps = 0;
        }

        private void InitializeCommands()
        {
            ShowWellbeingDebugMenuCommand = new AsyncCommand(_ => ShowWellbeingDebugMenu());
        }

        private async Task ShowWellbeingDebugMenu()
        {
            // The count is incremented before the check, so the first run makes it 1 and the popup
            // opens on exactly the fifth run. Runs six and later fail the equality check and do
            // nothing until Update resets the count.
            if (++_numberOfTaps != RequiredDebugMenuTaps)
            {
                return;
            }

            // The close action is assigned again before each showing. It removes all popups, not
            // only the debug menu.
            _debugMenuViewModel.CloseAction = async () =>
            {
                await _popupNavigationService.RemoveAllPopupAsync(true);
            };

            await _popupNavigationService.ShowPopupAsync(NavigationPaths.DebugMenuView, _debugMenuViewModel, true);
        }
    }
}
