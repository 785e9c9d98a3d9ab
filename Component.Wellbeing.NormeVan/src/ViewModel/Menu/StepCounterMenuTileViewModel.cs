/*
 * Runs the step counter menu tile. It shows today's step count as progress toward a configured
 * step target and navigates to the step counter dashboard when its command runs. Initialize loads
 * the bar color and sets up DailyProgressViewModel with the step-target configuration keys and
 * display view models for the value and the target. Update reads today's step record, converts its
 * count to int and passes it on with that color. Update before Initialize would pass a default,
 * empty Color.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using Component.Command;
using Component.Contracts;
using Component.Contracts.Commands;
using Component.Wellbeing.NormeVan.Helper;
using Component.Wellbeing.NormeVan.ViewModel.ActivityDisplay;
using Component.Wellbeing.Contracts;
using Component.Wellbeing.Contracts.Models;

namespace Component.Wellbeing.NormeVan.ViewModel.Menu;

public class StepCounterMenuTileViewModel : MenuTileViewModel
{
    private readonly IColorRepository _colorRepository;
    private readonly StepsActivityDisplayViewModel _stepsActivityDisplayViewModel;
    private readonly StepsActivityDisplayViewModel _stepsActivityTargetDisplayViewModel;
    private IntDailyProgressViewModel _dailyProgressViewModel;
    private Color _progressBarForegroundColor;

    /// <summary>
    /// Set in the constructor; Update reads today's record for this activity.
    /// </summary>
    protected Activity ActivityType;

    public StepCounterMenuTileViewModel(IUiThreadService uiThreadService, ILocalizationService localizationService, INavigationService navigationService,
        IColorRepository colorRepository,
        IntDailyProgressViewModel dailyProgressViewModel,
        StepsActivityDisplayViewModel stepsActivityDisplayViewModel,
        StepsActivityDisplayViewModel stepsActivityTargetDisplayViewModel)
        : base(uiThreadService, localizationService, navigationService)
    {
        DailyProgressViewModel = dailyProgressViewModel;
        _colorRepository = colorRepository;
        MenuType = MenuTileType.StepCounter;
        ActivityType = Activity.Steps;
        _stepsActivityDisplayViewModel = stepsActivityDisplayViewModel;
        _stepsActivityTargetDisplayViewModel = stepsActivityTargetDisplayViewModel;
    }

    public IntDailyProgressViewModel DailyProgressViewModel
    {
        get => _dailyProgressViewModel;
        set => SetValue(ref _dailyProgressViewModel, value);
    }

    /// <summary>
    /// Expression-bodied, so each read of the property creates a new AsyncCommand.
    /// </summary>
    public override IAsyncCommand NavigateToDashboardCommand => new AsyncCommand(async _ =>
    {
        await NavigationService.NavigateAsync(NavigationPaths.StepCounterDashboard);
    });

    public override async Task Initialize()
    {
        await base.Initialize();

        _progressBarForegroundColor = await _colorRepository.Retrieve(ColorKeys.Steps_MenuTile_IconColor);

        // The boolean is false here and true in the hearing tile; its meaning is defined by
        // IntDailyProgressViewModel.
        await DailyProgressViewModel.Initialize(
            ConfigurationKeys.StepCounterTargetSettingsEnabled,
            ConfigurationKeys.StepCounterTargetSettings,
            false,
            _stepsActivityDisplayViewModel, _stepsActivityTargetDisplayViewModel
        );
    }

    public override async Task Update(WellbeingData wellbeingData)
    {
        // Null data is ignored, leaving the last progress on screen.
        if (wellbeingData == null) { return; }

        var stepRecord = wellbeingData.ForActualPeriod(ActualPeriod.Today, ActivityType);
        // Convert.ToInt32 throws OverflowException for counts outside int range and rounds
        // fractional values to the nearest integer, ties to even.
        var steps = Convert.ToInt32(stepRecord.StepCount);

        // Progress is passed as an integer count, unlike the TimeSpan used by the hearing tile.
        await DailyProgressViewModel.Update(steps, _progressBarForegroundColor);
    }
}
