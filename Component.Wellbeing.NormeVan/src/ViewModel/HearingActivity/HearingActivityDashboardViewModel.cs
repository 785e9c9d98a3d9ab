/*
 * Runs the hearing-activity dashboard page by holding a tile, history, info banner and
 * target-settings child view model and passing setup and data to them. Initialize runs the base
 * setup first. It then initializes each child in turn with the hearing-activity tile type or
 * category, asks the wellbeing data service for a refresh, and last records a page-visit tracking
 * event. Update hands the same WellbeingData to the tile, history and target-settings children.
 * The info banner is initialized here but receives no data updates from this class.
 */
using System.Threading.Tasks;
using Component.Contracts;
using Component.Contracts.Models;
using Component.HearingAidConnection.Abstractions;
using Component.Wellbeing.NormeVan.Helper;
using Component.Wellbeing.Contracts;
using Component.Wellbeing.Contracts.Models;
using Component.Wellbeing.Contracts.Services;
using Microsoft.Extensions.Logging;

namespace Component.Wellbeing.NormeVan.ViewModel.HearingActivity;

public class HearingActivityDashboardViewModel : BaseDashboardViewModel
{
    private readonly IDataTrackingService _dataTrackingService;
    private TileViewModel _hearingActivity;
    private InfoBannerViewModel _infoBannerViewModel;
    private ActivityTargetSettingsViewModel _targetSettingsViewModel;

    public InfoBannerViewModel InfoBannerViewModel
    {
        get => _infoBannerViewModel;
        set => SetValue(ref _infoBannerViewModel, value);
    }

    public TileViewModel HearingActivity
    {
        get => _hearingActivity;
        set => SetValue(ref _hearingActivity, value);
    }

    public ActivityTargetSettingsViewModel TargetSettingsViewModel
    {
        get => _targetSettingsViewModel;
        set => SetValue(ref _targetSettingsViewModel, value);
    }

    public HearingActivityDashboardViewModel(IUiThreadService uiThreadService, IDataTrackingService dataTrackingService,
        IHearingSystemFeatureService hearingSystemFeatureService, IConnectionStateProvider connectionStateProvider,
        IWellbeingDataService wellbeingDataService,
        IApplicationLifecycle applicationLifecycle, TileViewModel hearingActivityTile,
        HistoryViewModel historyViewModel, InfoBannerViewModel infoBannerViewModel, ActivityTargetSettingsViewModel targetSettingsViewModel, ILocalizationService localizationService, ILogger<HearingActivityDashboardViewModel> logger)
        : base(uiThreadService, wellbeingDataService, connectionStateProvider, hearingSystemFeatureService, dataTrackingService, applicationLifecycle,
            historyViewModel, localizationService, logger)
    {
        // Stored straight into the backing field, while the tile and banner below go through their
        // property setters.
        _targetSettingsViewModel = targetSettingsViewModel;
        HearingActivity = hearingActivityTile;
        InfoBannerViewModel = infoBannerViewModel;
        _dataTrackingService = dataTrackingService;
    }

    public override async Task Initialize()
    {
        await base.Initialize();

        // Children are awaited one after another, so a failing child stops the later ones from
        // being initialized.
        await HearingActivity.Initialize(TileType.HearingActivity);

        await HistoryViewModel.Initialize(NormeVanCategory.HearingActivity);

        await InfoBannerViewModel.Initialize(NormeVanCategory.HearingActivity);

        await TargetSettingsViewModel.Initialize(NormeVanCategory.HearingActivity);

        // ConfigureAwait(false) lets the code after this await, including the tracking call,
        // continue off the captured context.
        await WellbeingDataService.RefreshData().ConfigureAwait(false);

        // Reached only after the refresh completes, so an exception from RefreshData leaves the
        // page visit untracked.
        await _dataTrackingService.TrackEvent(
            new DataTrackingEvent("WellbeingNormeVan")
            {
                { "HearingActivityPageVisted", string.Empty }
            });
    }

    /// <summary>
    /// HistoryViewModel is inherited from the base class, and all three children receive the same
    /// data object.
    /// </summary>
    public override void Update(WellbeingData wellbeingData)
    {
        HearingActivity.Update(wellbeingData);
        HistoryViewModel.Update(wellbeingData);
        TargetSettingsViewModel.Update(wellbeingData);
    }
}
