/*
 * Runs the social activity dashboard page by combining a tile, a history view and an info banner
 * under the shared dashboard base class. Initialize first runs the base setup, then initializes
 * each child for the social activity category, refreshes wellbeing data and logs a page-visit
 * tracking event. Update passes new wellbeing data on to the tile and the history view.
 */
using System.Threading.Tasks;
using Component.Wellbeing.NormeVan.Helper;
using Component.Contracts;
using Component.Contracts.Models;
using Component.HearingAidConnection.Abstractions;
using Component.Wellbeing.Contracts.Services;
using Microsoft.Extensions.Logging;
using Component.Wellbeing.Contracts.Models;

namespace Component.Wellbeing.NormeVan.ViewModel.SocialActivity
{
    public class SocialActivityDashboardViewModel : BaseDashboardViewModel
    {
        private TileViewModel _socialActivity;
        private InfoBannerViewModel _infoBannerViewModel;
        private readonly IDataTrackingService _dataTrackingService;

        public TileViewModel SocialActivity
        {
            get => _socialActivity;
            set => SetValue(ref _socialActivity, value);
        }

        public InfoBannerViewModel InfoBannerViewModel
        {
            get => _infoBannerViewModel;
            set => SetValue(ref _infoBannerViewModel, value);
        }

        public SocialActivityDashboardViewModel(IUiThreadService uiThreadService, IDataTrackingService dataTrackingService, IHearingSystemFeatureService hearingSystemFeatureService, IConnectionStateProvider connectionStateProvider, IWellbeingDataService wellbeingDataService, IApplicationLifecycle applicationLifecycle,
            TileViewModel socialActivityTile, InfoBannerViewModel infoBannerViewModel, HistoryViewModel historyViewModel, ILocalizationService localizationService, ILogger<SocialActivityDashboardViewModel> logger)
            : base(uiThreadService, wellbeingDataService, connectionStateProvider, hearingSystemFeatureService, dataTrackingService, applicationLifecycle, historyViewModel, localizationService, logger)
        {
            // The children are assigned through their properties so that bindings see them. They
            // must be set here because Initialize and Update dereference them without checking for
            // null.
            SocialActivity = socialActivityTile;
            InfoBannerViewModel = infoBannerViewModel;
            _dataTrackingService = dataTrackingService;
        }

        public override async Task Initialize()
        {
            // The base setup runs before any child is initialized. The HistoryViewModel used below
            // is supplied through the base constructor.
            await base.Initialize();

            await SocialActivity.Initialize(TileType.SocialActivity);
            await HistoryViewModel.Initialize(NormeVanCategory.SocialActivity);
            await InfoBannerViewModel.Initialize(NormeVanCategory.SocialActivity);

            // RefreshData runs only after every child has been initialized. Because of
            // ConfigureAwait(false), the tracking call that follows may run off the captured
            // context.
            await WellbeingDataService.RefreshData().ConfigureAwait(false);

            // The event is recorded under the "WellbeingNormeVan" group, with the page-visit key
            // and an empty value.
            await _dataTrackingService.TrackEvent(new DataTrackingEvent("WellbeingNormeVan")
            {
                {"SocialActivityPageVisited", string.Empty}
            });
        }

        /// <summary>
        /// Only the tile and the history view get data here. The info banner is initialized once
        /// and is not updated.
        /// </summary>
        public override void Update(WellbeingData wellbeingData)
        {
            SocialActivity.Update(wellbeingData);
            HistoryViewModel.Update(wellbeingData);
        }
    }
}
