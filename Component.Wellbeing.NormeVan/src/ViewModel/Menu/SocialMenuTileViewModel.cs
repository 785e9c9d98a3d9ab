/*
 * Runs the social activity menu tile. It turns today's social activity level from WellbeingData
 * into a localized text in DailyActivity and navigates to the social dashboard when its command
 * runs. Levels 0 and 1 both show the low text, 2 shows medium, 3 high and 4 very high, and any
 * other level throws.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Component.Command;
using Component.Contracts;
using Component.Contracts.Commands;
using Component.Wellbeing.NormeVan.Helper;
using Component.Wellbeing.Contracts;
using Component.Wellbeing.Contracts.Models;

namespace Component.Wellbeing.NormeVan.ViewModel.Menu;

public class SocialMenuTileViewModel : MenuTileViewModel
{
    private const int LevelDefault = 0;
    private const int LevelLow = 1;
    private const int LevelMedium = 2;
    private const int LevelHigh = 3;
    private const int LevelVeryHigh = 4;

    private readonly ILocalizationService _localizationService;
    private string _dailyActivity;

    public SocialMenuTileViewModel(IUiThreadService uiThreadService, ILocalizationService localizationService, INavigationService navigationService)
        : base(uiThreadService, localizationService, navigationService)
    {
        _localizationService = localizationService;
        MenuType = MenuTileType.SocialActivity;
    }

    /// <summary>
    /// Expression-bodied, so each read of the property creates a new AsyncCommand.
    /// </summary>
    public override IAsyncCommand NavigateToDashboardCommand => new AsyncCommand(async _ =>
    {
        await NavigationService.NavigateAsync(NavigationPaths.SocialActivityDashboard);
    });

    public string DailyActivity
    {
        // The getter fills in the low-level text lazily, so a tile with no data yet shows the low
        // text.
        get => _dailyActivity ?? (_dailyActivity = _localizationService.GetLocalizedString(LocalizationConstants.WellbeingNormeVanSocialLowLevel));
        set => SetValue(ref _dailyActivity, value);
    }

    public override Task Update(WellbeingData wellbeingData)
    {
        // Null data keeps the current text.
        if (wellbeingData == null) { return Task.CompletedTask; }

        var wellbeingLevel =
            wellbeingData.ForActualPeriod(ActualPeriod.Today, Activity.Social)?.Level ?? LevelDefault;

        switch (wellbeingLevel)
        {
            case LevelDefault:
            case LevelLow:
                DailyActivity = _localizationService.GetLocalizedString(LocalizationConstants.WellbeingNormeVanSocialLowLevel);
                break;
            case LevelMedium:
                DailyActivity = _localizationService.GetLocalizedString(LocalizationConstants.WellbeingNormeVanSocialMediumLevel);
                break;
            case LevelHigh:
                DailyActivity = _localizationService.GetLocalizedString(LocalizationConstants.WellbeingNormeVanSocialHighLevel);
                break;
            case LevelVeryHigh:
                DailyActivity = _localizationService.GetLocalizedString(LocalizationConstants.WellbeingNormeVanSocialVeryHighLevel);
                break;
            default:
                // Any level outside 0–4 throws, with the level's text passed as the parameter-name
                // argument.
                throw new ArgumentOutOfRangeException(wellbeingLevel.ToString(CultureInfo.InvariantCulture), "Social Activity Level Unknown");
        }

        return Task.CompletedTask;
    }
}
