/*
 * Backs the detailed movement tile, which shows today's moderate and fast movement time side by
 * side and offers an info popup for each intensity. Update hands each duration to its own sum
 * display view model. The info popup override lets the base class prepare the shared popup first,
 * then fills in a localized title and text chosen by popup type.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Wellbeing.NormeVan.Helper;
using Component.Wellbeing.NormeVan.ViewModel.ActivityDisplay;
using Component.Wellbeing.Contracts.Models;

namespace Component.Wellbeing.NormeVan.ViewModel.PhysicalActivity
{
    public class PhysicalActivityDetailsTileContentViewModel : TileContentViewModel
    {
        private PhysicalActivitySumDisplayViewModel _dailyFastMovementDisplayViewModel;
        private PhysicalActivitySumDisplayViewModel _dailyModerateMovementDisplayViewModel;

        public PhysicalActivitySumDisplayViewModel DailyModerateMovementDisplayViewModel
        {
            get => _dailyModerateMovementDisplayViewModel;
            set => SetValue(ref _dailyModerateMovementDisplayViewModel, value);
        }

        public PhysicalActivitySumDisplayViewModel DailyFastMovementDisplayViewModel
        {
            get => _dailyFastMovementDisplayViewModel;
            set => SetValue(ref _dailyFastMovementDisplayViewModel, value);
        }

        public PhysicalActivityDetailsTileContentViewModel(
            IUiThreadService uiThreadService,
            ILocalizationService localizationService,
            IPopupNavigationService popupNavigationService,
            InfoPopupViewModel infoPopupViewModel,
            IDataTrackingService dataTrackingService,
            PhysicalActivitySumDisplayViewModel dailyModerateMovementDisplayViewModel,
            PhysicalActivitySumDisplayViewModel dailyFastMovementDisplayViewModel
        ) : base(uiThreadService, localizationService, popupNavigationService, infoPopupViewModel, dataTrackingService)
        {
            // This marks the content as the detailed movement tile for the base class.
            TileType = TileType.DetailedMovement;
            _dailyModerateMovementDisplayViewModel = dailyModerateMovementDisplayViewModel;
            _dailyFastMovementDisplayViewModel = dailyFastMovementDisplayViewModel;
        }

        /// <summary>
        /// Completes synchronously: both displays are updated inline and a finished task is
        /// returned.
        /// </summary>
        public override Task Update(WellbeingData wellbeingData)
        {
            // Without data, both displays keep their last values.
            if (wellbeingData == null)
            {
                return Task.CompletedTask;
            }

            // Unlike the progress tiles, the two intensities are not summed here; each goes to its
            // own display through UpdateForOverview.
            var moderateMovementDuration =
                wellbeingData.ForActualPeriod(ActualPeriod.Today, Activity.ModerateMovement).Duration;
            var fastMovementDuration =
                wellbeingData.ForActualPeriod(ActualPeriod.Today, Activity.FastMovement).Duration;

            DailyModerateMovementDisplayViewModel.UpdateForOverview(moderateMovementDuration);
            DailyFastMovementDisplayViewModel.UpdateForOverview(fastMovementDuration);
            return Task.CompletedTask;
        }

        protected override async Task InitializeInfoPopupViewModel(InfoPopupType infoPopupType)
        {
            // The base preparation runs first, and then the type-specific title and text are
            // applied.
            await base.InitializeInfoPopupViewModel(infoPopupType);

            switch (infoPopupType)
            {
                case InfoPopupType.ModerateActivity:
                    InitializeModerateActivityInfoPopup();
                    break;
                case InfoPopupType.FastActivity:
                    InitializeFastActivityInfoPopup();
                    break;
                // Only ModerateActivity and FastActivity are handled. Any other popup type throws
                // InvalidEnumArgumentException with the parameter name, its integer value and the
                // enum type, after the base call has already run.
                default:
                    throw new InvalidEnumArgumentException(nameof(infoPopupType), (int) infoPopupType,
                        typeof(InfoPopupType));
            }
        }

        /// <summary>
        /// Uses the moderate tile title with the moderate movement info text.
        /// </summary>
        private void InitializeModerateActivityInfoPopup()
        {
            InfoPopupViewModel.InitializeInfoPopup(
                title: LocalizationService.GetLocalizedString("WellbeingNormeVan_Activity_Moderate_Tile_Title"),
                content: LocalizationService.GetLocalizedString("Wellbeing_Movement_Moderate_Info")
            );
        }

        /// <summary>
        /// Same as the moderate case, with the fast movement title and info text.
        /// </summary>
        private void InitializeFastActivityInfoPopup()
        {
            InfoPopupViewModel.InitializeInfoPopup(
                title: LocalizationService.GetLocalizedString("WellbeingNormeVan_Activity_Fast_Tile_Title"),
                content: LocalizationService.GetLocalizedString("Wellbeing_Movement_Fast_Info")
            );
        }
    }
}
