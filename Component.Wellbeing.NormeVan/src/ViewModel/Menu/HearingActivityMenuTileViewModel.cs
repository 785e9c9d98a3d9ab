/*
 * Drives the hearing menu tile: it shows today's logged wearing time as a daily progress bar, and
 * a tap opens the hearing dashboard. The constructor fixes the tile type, which the base
 * Initialize needs to pick the header. Initialize then reads the bar colour and sets up the
 * progress view model with the hearing target settings keys and the two sum display view models.
 * Update should follow Initialize, since it passes that stored colour along with today's duration.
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
    public class HearingActivityMenuTileViewModel : MenuTileViewModel
    {
        private readonly IColorRepository _colorRepository;
        private readonly HearingActivitySumDisplayViewModel _hearingActivityDisplayViewModel;
        private readonly HearingActivitySumDisplayViewModel _hearingActivityTargetDisplayViewModel;

        private TimeSpanDailyProgressViewModel _dailyProgressViewModel;

        private Color _progressBarForegroundColor;
        protected Activity ActivityType;

        public TimeSpanDailyProgressViewModel DailyProgressViewModel
        {
            get => _dailyProgressViewModel;
            set => SetValue(ref _dailyProgressViewModel, value);
        }

        /// <summary>
        /// This is expression-bodied, so every read of the property builds a new command that
        /// navigates to the hearing dashboard path.
        /// </summary>
        public override IAsyncCommand NavigateToDashboardCommand => new AsyncCommand(async _ =>
            await NavigationService.NavigateAsync(NavigationPaths.HearingActivityDashboard)
        );

        public HearingActivityMenuTileViewModel(
            IUiThreadService uiThreadService,
            ILocalizationService localizationService,
            INavigationService navigationService,
            IColorRepository colorRepository,
            TimeSpanDailyProgressViewModel dailyProgressViewModel,
            HearingActivitySumDisplayViewModel hearingActivityDisplayViewModel,
            HearingActivitySumDisplayViewModel hearingActivityTargetDisplayViewModel
        ) : base(uiThreadService, localizationService, navigationService)
        {
            _colorRepository = colorRepository;
            _dailyProgressViewModel = dailyProgressViewModel;
            MenuType = MenuTileType.HearingActivity;
            _hearingActivityDisplayViewModel = hearingActivityDisplayViewModel;
            _hearingActivityTargetDisplayViewModel = hearingActivityTargetDisplayViewModel;
        }

        public override async Task Initialize()
        {
            // The base runs first: it sets TileHeader from MenuType before the progress bar is
            // configured.
            await base.Initialize();
            _progressBarForegroundColor = await _colorRepository.Retrieve(ColorKeys.Hearing_MenuTile_IconColor);
            // The false flag is what the menu tiles pass, while the movement tile content view
            // passes true for its keys; the progress view model decides what it means.
            await DailyProgressViewModel.Initialize(
                ConfigurationKeys.HearingActivityTargetSettingsEnabled,
                ConfigurationKeys.HearingActivityTargetSettings,
                false,
                _hearingActivityDisplayViewModel,
                _hearingActivityTargetDisplayViewModel);
        }

        public override async Task Update(WellbeingData wellbeingData)
        {
            // With no data the previous progress stays on screen, and nothing is reset.
            if (wellbeingData == null)
            {
                return;
            }

            // Today's total for Activity.Wearing is the value the bar tracks.
            var durationForSelectedPeriod =
                wellbeingData.ForActualPeriod(ActualPeriod.Today, Activity.Wearing).Duration;
            await DailyProgressViewModel.Update(durationForSelectedPeriod, _progressBarForegroundColor);
        }
    }
}
