/*
 * Drives the movement menu tile: today's moderate and fast movement time, added together, feeds a
 * daily progress bar, and a tap opens the physical activity dashboard. The constructor fixes the
 * tile type for the base header lookup. Initialize then loads the moderate-activity icon colour
 * and configures the progress view model with the physical activity target keys and the two sum
 * display view models. Update relies on that colour, so it belongs after Initialize.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Component.Command;
using Component.Contracts;
using Component.Contracts.Commands;
using Component.Wellbeing.NormeVan.Helper;
using Component.Wellbeing.NormeVan.ViewModel.ActivityDisplay;
using Component.Wellbeing.Contracts;
using Component.Wellbeing.Contracts.Models;
using Color = System.Drawing.Color;

namespace Component.Wellbeing.NormeVan.ViewModel.Menu
{
    public class MovementMenuTileViewModel : MenuTileViewModel
    {
        private readonly IColorRepository _colorRepository;
        private readonly PhysicalActivitySumDisplayViewModel _physicalActivityDisplayViewModel;
        private readonly PhysicalActivitySumDisplayViewModel _physicalActivityTargetDisplayViewModel;
        private TimeSpanDailyProgressViewModel _dailyProgressViewModel;

        private Color _progressBarForegroundColor;

        /// <summary>
        /// A new command is built on each read of this property.
        /// </summary>
        public override IAsyncCommand NavigateToDashboardCommand => new AsyncCommand(async _ =>
            await NavigationService.NavigateAsync(NavigationPaths.PhysicalActivityDashboard)
        );

        public TimeSpanDailyProgressViewModel DailyProgressViewModel
        {
            get => _dailyProgressViewModel;
            set => SetValue(ref _dailyProgressViewModel, value);
        }

        public MovementMenuTileViewModel(
            IUiThreadService uiThreadService,
            ILocalizationService localizationService,
            INavigationService navigationService,
            IColorRepository colorRepository,
            TimeSpanDailyProgressViewModel dailyProgressViewModel,
            PhysicalActivitySumDisplayViewModel physicalActivityDisplayViewModel,
            PhysicalActivitySumDisplayViewModel physicalActivityTargetDisplayViewModel
        ) : base(uiThreadService, localizationService, navigationService)
        {
            _colorRepository = colorRepository;
            _dailyProgressViewModel = dailyProgressViewModel;
            // This is set in the constructor because the base Initialize reads it to choose the
            // localized header.
            MenuType = MenuTileType.Movement;
            _physicalActivityDisplayViewModel = physicalActivityDisplayViewModel;
            _physicalActivityTargetDisplayViewModel = physicalActivityTargetDisplayViewModel;
        }

        public override async Task Initialize()
        {
            // The base runs first so the header is set from MenuType before the bar is configured.
            await base.Initialize();
            _progressBarForegroundColor = await _colorRepository.Retrieve(ColorKeys.ModerateActivity_Tile_IconColor);
            // The false flag matches the other menu tile; the movement tile content view passes
            // true for the same keys.
            await DailyProgressViewModel.Initialize(
                ConfigurationKeys.PhysicalActivityTargetSettingsEnabled,
                ConfigurationKeys.PhysicalActivityTargetSettings,
                false,
                _physicalActivityDisplayViewModel,
                _physicalActivityTargetDisplayViewModel);
        }

        public override async Task Update(WellbeingData wellbeingData)
        {
            // Null data leaves the bar as it was.
            if (wellbeingData == null)
            {
                return;
            }

            // Both intensities count toward the same target: for example, 20 minutes moderate plus
            // 15 minutes fast gives 35 minutes of progress.
            var durationForModeratePhysicalActivity =
                wellbeingData.ForActualPeriod(ActualPeriod.Today, Activity.ModerateMovement).Duration;
            var durationForHighPhysicalActivity =
                wellbeingData.ForActualPeriod(ActualPeriod.Today, Activity.FastMovement).Duration;

            await DailyProgressViewModel.Update(
                durationForModeratePhysicalActivity + durationForHighPhysicalActivity,
                _progressBarForegroundColor);
        }
    }
}
