/*
 * Backs the movement tile content. Today's moderate and fast movement time, added together, drives
 * a daily progress bar against the physical activity target, and the tile offers one general
 * movement info popup. The constructor sets the tile type and the progress view model. Initialize
 * loads the bar colour and configures the progress view model. Update, which needs that colour,
 * reports each new total.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Wellbeing.NormeVan.Helper;
using Component.Wellbeing.NormeVan.ViewModel.ActivityDisplay;
using Component.Wellbeing.Contracts.Models;
using Color = System.Drawing.Color;

namespace Component.Wellbeing.NormeVan.ViewModel.PhysicalActivity
{
    public class PhysicalActivityTileContentViewModel : TileContentViewModel
    {
        private readonly IColorRepository _colorRepository;
        private readonly PhysicalActivitySumDisplayViewModel _physicalActivityDisplayViewModel;
        private readonly PhysicalActivitySumDisplayViewModel _physicalActivityTargetDisplayViewModel;
        private TimeSpanDailyProgressViewModel _dailyProgressViewModel;

        private Color _progressBarForegroundColor;

        public TimeSpanDailyProgressViewModel DailyProgressViewModel
        {
            get => _dailyProgressViewModel;
            set => SetValue(ref _dailyProgressViewModel, value);
        }

        public PhysicalActivityTileContentViewModel(
            IUiThreadService uiThreadService,
            ILocalizationService localizationService,
            IPopupNavigationService popupNavigationService,
            InfoPopupViewModel infoPopupViewModel,
            IColorRepository colorRepository,
            TimeSpanDailyProgressViewModel dailyProgressViewModel,
            IDataTrackingService dataTrackingService,
            PhysicalActivitySumDisplayViewModel physicalActivityDisplayViewModel,
            PhysicalActivitySumDisplayViewModel physicalActivityTargetDisplayViewModel
        ) : base(uiThreadService, localizationService, popupNavigationService, infoPopupViewModel, dataTrackingService)
        {
            _colorRepository = colorRepository;
            // This is assigned through the property setter rather than the backing field, unlike
            // the menu tiles.
            DailyProgressViewModel = dailyProgressViewModel;
            TileType = TileType.Movement;
            _physicalActivityDisplayViewModel = physicalActivityDisplayViewModel;
            _physicalActivityTargetDisplayViewModel = physicalActivityTargetDisplayViewModel;
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            // The bar colour comes from the movement menu tile icon key, while the movement menu
            // tile itself uses the moderate-activity key.
            _progressBarForegroundColor = await _colorRepository.Retrieve(ColorKeys.Movement_MenuTile_IconColor);
            // These are the same target keys as the movement menu tile, but with the flag set to
            // true; the progress view model interprets it.
            await DailyProgressViewModel.Initialize(
                ConfigurationKeys.PhysicalActivityTargetSettingsEnabled,
                ConfigurationKeys.PhysicalActivityTargetSettings,
                true,
                _physicalActivityDisplayViewModel,
                _physicalActivityTargetDisplayViewModel);
        }

        public override async Task Update(WellbeingData wellbeingData)
        {
            // Null data leaves the progress bar unchanged.
            if (wellbeingData == null)
            {
                return;
            }

            var moderateMovementDurationForSelectedPeriod =
                wellbeingData.ForActualPeriod(ActualPeriod.Today, Activity.ModerateMovement);
            var fastMovementDurationForSelectedPeriod =
                wellbeingData.ForActualPeriod(ActualPeriod.Today, Activity.FastMovement);

            // Moderate and fast time count together: 45 min moderate plus 30 min fast reports 1 h
            // 15 min.
            var totalMovements = moderateMovementDurationForSelectedPeriod.Duration +
                                 fastMovementDurationForSelectedPeriod.Duration;

            await DailyProgressViewModel.Update(totalMovements, _progressBarForegroundColor);
        }

        protected override async Task InitializeInfoPopupViewModel(InfoPopupType infoPopupType)
        {
            await base.InitializeInfoPopupViewModel(infoPopupType);
            // The same title and general text are used whatever infoPopupType is passed; this
            // override neither branches on it nor rejects it.
            InfoPopupViewModel.InitializeInfoPopup(
                title: LocalizationService.GetLocalizedString("WellbeingNormeVan_Movement_Moderate_Title"),
                content: LocalizationService.GetLocalizedString("Wellbeing_Movement_General_Info")
            );
        }
    }
}
