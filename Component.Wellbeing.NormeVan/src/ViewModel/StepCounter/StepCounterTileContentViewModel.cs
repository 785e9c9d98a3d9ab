/*
 * Drives the step counter tile on the dashboard through a daily progress child view model.
 * Initialize loads the bar colour, then sets up the progress child with the step-target
 * configuration keys and two step display view models. Update reads today's step count and passes
 * it, with that colour, to the progress child. The info popup is filled with localized step texts.
 */
using System.Drawing;
using System.Threading.Tasks;
using Component.Wellbeing.NormeVan.Helper;
using Component.Wellbeing.NormeVan.ViewModel.ActivityDisplay;
using Component.Contracts;
using Component.Wellbeing.Contracts.Models;

namespace Component.Wellbeing.NormeVan.ViewModel.StepCounter
{
    public class StepCounterTileContentViewModel : TileContentViewModel
    {
        private readonly IColorRepository _colorRepository;
        private IntDailyProgressViewModel _dailyProgressViewModel;
        private readonly StepsActivityDisplayViewModel _stepsActivityDisplayViewModel;
        private readonly StepsActivityDisplayViewModel _stepsActivityTargetDisplayViewModel;
        /// <summary>
        /// This colour is loaded once in Initialize and passed on every Update. An Update before
        /// Initialize would pass the default Color.
        /// </summary>
        private Color _progressBarForegroundColor;

        public IntDailyProgressViewModel DailyProgressViewModel
        {
            get => _dailyProgressViewModel;
            set => SetValue(ref _dailyProgressViewModel, value);
        }

        public StepCounterTileContentViewModel(IUiThreadService uiThreadService, ILocalizationService localizationService, 
            IPopupNavigationService popupNavigationService, InfoPopupViewModel infoPopupViewModel, 
            IColorRepository colorRepository, IntDailyProgressViewModel dailyProgressViewModel, IDataTrackingService dataTrackingService,
            StepsActivityDisplayViewModel stepsActivityDisplayViewModel, StepsActivityDisplayViewModel stepsActivityTargetDisplayViewModel)
            : base(uiThreadService, localizationService, popupNavigationService, infoPopupViewModel, dataTrackingService)
        {
            _colorRepository = colorRepository;
            // The field is assigned directly, so setting it here raises no property change.
            _dailyProgressViewModel = dailyProgressViewModel;
            // Fixing TileType to StepCounter in the constructor gives the base class the tile
            // identity before any initialization runs.
            TileType = TileType.StepCounter;
            _stepsActivityDisplayViewModel = stepsActivityDisplayViewModel;
            _stepsActivityTargetDisplayViewModel = stepsActivityTargetDisplayViewModel;
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // The colour must be loaded before the progress child is initialized and before any
            // Update uses it.
            _progressBarForegroundColor = await _colorRepository.Retrieve(ColorKeys.Steps_MenuTile_IconColor);

            // The same StepsActivityDisplayViewModel type is injected twice: one instance goes to
            // the current count and one to the target display.
            await DailyProgressViewModel.Initialize(ConfigurationKeys.StepCounterTargetSettingsEnabled, 
                ConfigurationKeys.StepCounterTargetSettings, true, _stepsActivityDisplayViewModel, _stepsActivityTargetDisplayViewModel);
        }

        public override async Task Update(WellbeingData wellbeingData)
        {
            // A null data set leaves the progress bar unchanged.
            if (wellbeingData == null)
            {
                return;
            }

            // Convert.ToInt32 throws OverflowException if today's count is above int.MaxValue.
            int stepCount = System.Convert.ToInt32(wellbeingData.ForActualPeriod(ActualPeriod.Today, Activity.Steps).StepCount);
            await DailyProgressViewModel.Update(stepCount, _progressBarForegroundColor);
        }

        protected override async Task InitializeInfoPopupViewModel(InfoPopupType infoPopupType)
        {
            // The base setup runs first, and then the title and content are replaced with the
            // step-specific localized strings.
            await base.InitializeInfoPopupViewModel(infoPopupType);

            InfoPopupViewModel.InitializeInfoPopup(LocalizationService.GetLocalizedString("WellbeingNormeVan_Steps_Info_Title"),
                                                    LocalizationService.GetLocalizedString("WellbeingNormeVan_Steps_Info_Content"));
        }
    }
}
