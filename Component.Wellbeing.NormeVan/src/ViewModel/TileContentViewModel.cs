/*
 * Provides the shared behaviour of wellbeing tiles. Initialize first picks the header from the
 * current TileType, then builds the info command. When a view runs that command with an
 * InfoPopupType, the subclass hook fills InfoPopupViewModel, the popup is shown, and a tracking
 * event records which type was opened. Subclasses refresh the tile from new data through Update.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Component.Command;
using Component.Contracts;
using Component.Contracts.Commands;
using Component.Contracts.Models;
using Component.Wellbeing.NormeVan.Helper;
using Component.Wellbeing.Contracts;
using Component.Wellbeing.Contracts.Models;
using Activity = Component.Wellbeing.Contracts.Models.Activity;

namespace Component.Wellbeing.NormeVan.ViewModel
{
    /// <summary>
    /// Base for tile content. Initialize must run before the info command is used, because it sets
    /// the header from TileType and creates ActivityTileInfoIconCommand.
    /// </summary>
    public abstract class TileContentViewModel : ViewModelBase
    {
        private readonly IDataTrackingService _dataTrackingService;
        private readonly IPopupNavigationService _popupNavigationService;
        private IAsyncCommand _activityTileInfoIconCommand;
        private string _tileHeader;
        private TileType _tileType;

        /// <summary>
        /// This class never assigns ActivityType, so each subclass must set it before reading it.
        /// </summary>
        protected Activity ActivityType;
        /// <summary>
        /// One instance is reused for every popup open. Each run of the info command refills this
        /// same object through InitializeInfoPopupViewModel before it is shown.
        /// </summary>
        protected readonly InfoPopupViewModel InfoPopupViewModel;
        protected readonly ILocalizationService LocalizationService;

        /// <summary>
        /// Subclasses refresh the tile contents from the given data. This base class never calls
        /// Update.
        /// </summary>
        public abstract Task Update(WellbeingData wellbeingData);

        /// <summary>
        /// Notifies: the tile's template binds it before Initialize creates it.
        /// </summary>
        public IAsyncCommand ActivityTileInfoIconCommand
        {
            get => _activityTileInfoIconCommand;
            private set => SetValue(ref _activityTileInfoIconCommand, value);
        }

        public string TileHeader
        {
            get => _tileHeader;
            set => SetValue(ref _tileHeader, value);
        }

        public TileType TileType
        {
            get => _tileType;
            set => SetValue(ref _tileType, value);
        }

        protected TileContentViewModel(IUiThreadService uiThreadService, ILocalizationService localizationService, IPopupNavigationService popupNavigationService, InfoPopupViewModel infoPopupViewModel, IDataTrackingService dataTrackingService)
            : base(uiThreadService)
        {
            InfoPopupViewModel = infoPopupViewModel;
            LocalizationService = localizationService;
            _popupNavigationService = popupNavigationService;
            _dataTrackingService = dataTrackingService;
        }

        /// <summary>
        /// The header depends on whatever TileType holds at call time, so TileType has to be set
        /// before Initialize runs. Setting TileHeader goes through SetValue, so any bound header
        /// label is notified.
        /// </summary>
        protected void InitializeValues()
        {
            switch (TileType)
            {
                case TileType.HearingActivity:
                    TileHeader = LocalizationService.GetLocalizedString("WellbeingNormeVan_Hearing_Title");
                    break;
                case TileType.Movement:
                    TileHeader = LocalizationService.GetLocalizedString("WellbeingNormeVan_Movement_Moderate_Title");
                    break;
                // Detailed movement and distance/calories tiles have no header text.
                case TileType.DetailedMovement or TileType.DistanceAndCalories:
                    TileHeader = string.Empty;
                    break;
                case TileType.SocialActivity:
                    TileHeader = LocalizationService.GetLocalizedString("WellbeingNormeVan_Social_Title");
                    break;
                case TileType.StepCounter:
                    TileHeader = LocalizationService.GetLocalizedString("WellbeingNormeVan_StepCounter_Title");
                    break;
                default:
                    // Any TileType not listed here throws, so a new tile type needs a case added.
                    throw new InvalidEnumArgumentException(nameof(TileType), (int) TileType, typeof(TileType));
            }
        }

        protected void InitializeCommands()
        {
            // The tracking event is sent only after the popup call completes. Subclasses fill the
            // popup content through InitializeInfoPopupViewModel.
            ActivityTileInfoIconCommand = new AsyncCommand<InfoPopupType>(async infoPopupType =>
            {
                await InitializeInfoPopupViewModel(infoPopupType);
                await _popupNavigationService.ShowPopupAsync(NavigationPaths.InfoPopup, InfoPopupViewModel);

                var trackingEvent = new DataTrackingEvent("WellbeingNormeVan");
                // The popup type is stored under the "InfoPopupShown" key. This lets tracking tell
                // apart which info popup the user opened.
                trackingEvent.Add("InfoPopupShown", infoPopupType);
                await _dataTrackingService.TrackEvent(trackingEvent);
            });
        }

        /// <summary>
        /// The default does nothing. The popup then shows whatever InfoPopupViewModel already
        /// holds, possibly content left over from an earlier open.
        /// </summary>
        protected virtual Task InitializeInfoPopupViewModel(InfoPopupType infoPopupType)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// The header and the command are set up synchronously, and the method returns an already
        /// completed task. Calling Initialize again re-reads TileType and replaces the command with
        /// a new instance, which notifies its bindings.
        /// </summary>
        public override Task Initialize()
        {
            InitializeValues();
            InitializeCommands();

            return Task.CompletedTask;
        }
    }
}
