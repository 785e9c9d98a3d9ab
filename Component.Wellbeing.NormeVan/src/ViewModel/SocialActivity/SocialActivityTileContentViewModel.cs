/*
 * Shows today's social activity level on a tile, as a number and as a progress bar. Update reads
 * the rolling-day record from each wellbeing snapshot, stores its level in Level and passes it to
 * the progress bar view model with the fixed maximum of 4. A null snapshot leaves both unchanged.
 * The constructor sets the tile and activity type, and the info popup override sets the social
 * title and text after the base initialization.
 */
using System.Threading.Tasks;
using Component.Wellbeing.NormeVan.Helper;
using Component.Contracts;
using Component.Wellbeing.Contracts.Models;

namespace Component.Wellbeing.NormeVan.ViewModel.SocialActivity
{
    /// <summary>
    /// Daily social activity tile. Shows the rolling-day level as a bar with a fixed maximum.
    /// </summary>
    public class SocialActivityTileContentViewModel : TileContentViewModel
    {
        /// <summary>
        /// Must match the top level, so the bar is full only at the highest level.
        /// </summary>
        private const int SocialActivityMaxProgressValue = 4;
        /// <summary>
        /// Stays 0 until Update receives a snapshot that is not null.
        /// </summary>
        private int _level;
        /// <summary>
        /// Injected through the constructor and replaceable through the setter; Update skips it
        /// when it is null.
        /// </summary>
        private ProgressBarViewModel _progressBarViewModel;

        public int Level
        {
            get => _level;
            set => SetValue(ref _level, value);
        }

        public ProgressBarViewModel ProgressBarViewModel
        {
            get => _progressBarViewModel;
            set => SetValue(ref _progressBarViewModel, value);
        }

        public SocialActivityTileContentViewModel(IUiThreadService uiThreadService, ILocalizationService localizationService, 
            IPopupNavigationService popupNavigationService, InfoPopupViewModel infoPopupViewModel, ProgressBarViewModel progressBarViewModel, 
            IDataTrackingService dataTrackingService)
            : base(uiThreadService, localizationService, popupNavigationService, infoPopupViewModel, dataTrackingService)
        {
            // TileType and ActivityType are set only here in this class.
            TileType = TileType.SocialActivity;
            ActivityType = Activity.Social;
            ProgressBarViewModel = progressBarViewModel;
        }

        public override Task Update(WellbeingData wellbeingData)
        {
            if (wellbeingData == null)
            {
                return Task.CompletedTask;
            }

            // A missing rolling-day record counts as level 0.
            Level = wellbeingData.ForActualPeriod(ActualPeriod.Today, Activity.Social)?.Level ?? 0;

            // The null-conditional skips the bar when no progress view model is set. For example,
            // level 3 is passed as 3 with the maximum 4.
            ProgressBarViewModel?.Update(Level, SocialActivityMaxProgressValue);

            return Task.CompletedTask;
        }

        protected override async Task InitializeInfoPopupViewModel(InfoPopupType infoPopupType)
        {
            // The social title and content are set after the base initialization has run, so they
            // are the last popup values set in this method.
            await base.InitializeInfoPopupViewModel(infoPopupType);

            InfoPopupViewModel.InitializeInfoPopup(LocalizationService.GetLocalizedString("WellbeingNormeVan_Social_Info_Title"),
                                                   LocalizationService.GetLocalizedString("WellbeingNormeVan_Social_Info_Content"));
        }
    }
}
