/*
 * Shows today's hearing (wearing) time on a dashboard tile as progress toward a daily target.
 * Initialize fetches the progress-bar color and sets up DailyProgressViewModel with the hearing
 * target configuration keys and two display view models. Update then reads today's wearing record
 * and passes its duration and that color to the progress view model. Update before Initialize
 * would pass a default, empty Color. InitializeInfoPopupViewModel fills the shared info popup with
 * hearing-specific title and content.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Wellbeing.NormeVan.Helper;
using Component.Wellbeing.NormeVan.ViewModel.ActivityDisplay;
using Component.Wellbeing.Contracts.Models;

namespace Component.Wellbeing.NormeVan.ViewModel.HearingActivity;

public class HearingActivityTileContentViewModel : TileContentViewModel
{
    private readonly IColorRepository _colorRepository;
    /// <summary>
    /// Two separate display instances: one formats the current value and the other the target, and
    /// both are handed to DailyProgressViewModel.
    /// </summary>
    private readonly HearingActivitySumDisplayViewModel _hearingActivityDisplayViewModel;
    private readonly HearingActivitySumDisplayViewModel _hearingActivityTargetDisplayViewModel;
    private TimeSpanDailyProgressViewModel _dailyProgressViewModel;
    private Color _progressBarForegroundColor;
    public TimeSpanDailyProgressViewModel DailyProgressViewModel
    {
        get => _dailyProgressViewModel;
        set => SetValue(ref _dailyProgressViewModel, value);
    }

    public HearingActivityTileContentViewModel(IUiThreadService uiThreadService, ILocalizationService localizationService, 
        IPopupNavigationService popupNavigationService, InfoPopupViewModel infoPopupViewModel, IColorRepository colorRepository, 
        TimeSpanDailyProgressViewModel dailyProgressViewModel, IDataTrackingService dataTrackingService,
        HearingActivitySumDisplayViewModel hearingActivityDisplayViewModel, HearingActivitySumDisplayViewModel hearingActivityTargetDisplayViewModel) 
        :base(uiThreadService, localizationService, popupNavigationService, infoPopupViewModel, dataTrackingService)
    {
        _colorRepository = colorRepository;
        DailyProgressViewModel = dailyProgressViewModel;
        // ActivityType decides which record Update reads for today.
        TileType = TileType.HearingActivity;
        ActivityType = Activity.Wearing;
        _hearingActivityDisplayViewModel = hearingActivityDisplayViewModel;
        _hearingActivityTargetDisplayViewModel = hearingActivityTargetDisplayViewModel;
    }

    public override async Task Initialize()
    {
        await base.Initialize();
        
        _progressBarForegroundColor = await _colorRepository.Retrieve(ColorKeys.Hearing_MenuTile_IconColor);

        // The boolean is true here and false in the step counter tile; its meaning is defined by
        // TimeSpanDailyProgressViewModel.
        await DailyProgressViewModel.Initialize(
            ConfigurationKeys.HearingActivityTargetSettingsEnabled,
            ConfigurationKeys.HearingActivityTargetSettings,
            true,
            _hearingActivityDisplayViewModel, _hearingActivityTargetDisplayViewModel
        );
    }

    public override async Task Update(WellbeingData wellbeingData)
    {
        // Null data is ignored, leaving the last progress on screen.
        if (wellbeingData == null) { return; }
        var hearingActivityRecord = wellbeingData.ForActualPeriod(ActualPeriod.Today, ActivityType);
        // The duration is passed as a TimeSpan, so the progress view model works in time rather
        // than counts.
        var duration = hearingActivityRecord.Duration;
        await DailyProgressViewModel.Update(duration, _progressBarForegroundColor);
    }

    protected override async Task InitializeInfoPopupViewModel(InfoPopupType infoPopupType)
    {
        // The base initialization runs first, then the popup title and content are set with the
        // hearing strings.
        await base.InitializeInfoPopupViewModel(infoPopupType);

        InfoPopupViewModel.InitializeInfoPopup(
            LocalizationService.GetLocalizedString(LocalizationConstants.WellbeingHearingInfoPopupTitle),
            LocalizationService.GetLocalizedString(LocalizationConstants.WellbeingHearingInfoPopupContent)
        );
    }
}
