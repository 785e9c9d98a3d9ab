/*
 * Step-counter version of the target settings view model. When it is initialized for the
 * step-counter category, it points the shared base at the step configuration keys, the legend
 * label and the chart colour before the base initialization runs. Its overrides take the current
 * activity and the target and pass them to two separate step display view models. The completion
 * percentage is computed from the progress and the target.
 */
using System.Threading.Tasks;
using Component.Contracts;
using Component.Wellbeing.NormeVan.Helper;
using Component.Wellbeing.NormeVan.Services;
using Component.Wellbeing.NormeVan.ViewModel.ActivityDisplay;

namespace Component.Wellbeing.NormeVan.ViewModel
{
    public class StepTargetSettingViewModel : TargetSettingsViewModel<int>
    {
        private readonly ILocalizationService _localizationService;

        /// <summary>
        /// Display for the current step count, fed by UpdateCurrentProgress. The same type is also
        /// used for the target display below.
        /// </summary>
        private StepsActivityDisplayViewModel _stepsActivityDisplayViewModel;
        public StepsActivityDisplayViewModel StepsActivityDisplayViewModel
        {
            get => _stepsActivityDisplayViewModel;
            set => SetValue(ref _stepsActivityDisplayViewModel, value);
        }

        /// <summary>
        /// A second instance of the same display type, fed only by UpdateTarget.
        /// </summary>
        private StepsActivityDisplayViewModel _stepsActivityTargetDisplayViewModel;
        public StepsActivityDisplayViewModel StepsActivityTargetDisplayViewModel
        {
            get => _stepsActivityTargetDisplayViewModel;
            set => SetValue(ref _stepsActivityTargetDisplayViewModel, value);
        }

        public StepTargetSettingViewModel(IUiThreadService uiThreadService,
                                          ILocalizationService localizationService,
                                          IConfigurationService configurationService,
                                          IColorRepository colorRepository,
                                          IPopupNavigationService popupNavigationService, 
                                          IGuestModeService guestModeService,              
                                          StepTargetSettingsPopupViewModel targetSettingsPopupViewModel,
                                          StepsActivityDisplayViewModel stepsActivityDisplayViewModel,
                                          StepsActivityDisplayViewModel stepsActivityTargetDisplayViewModel)
            : base(uiThreadService, localizationService, configurationService, colorRepository, popupNavigationService, guestModeService, targetSettingsPopupViewModel)
        {
            _localizationService = localizationService;
            // Both display view models are injected and kept as given; none are created here.
            _stepsActivityDisplayViewModel = stepsActivityDisplayViewModel;
            _stepsActivityTargetDisplayViewModel = stepsActivityTargetDisplayViewModel;
        }

        /// <summary>
        /// The step-specific settings are assigned before base.Initialize is awaited, so they are
        /// already in place when it runs. For any other category they are left as they were.
        /// </summary>
        public override async Task Initialize(NormeVanCategory category)
        {
            if (category == NormeVanCategory.StepCounter)
                await InitializeForStepCounter();

            await base.Initialize(category);
        }

        async Task InitializeForStepCounter()
        {
            TargetSettingsConfigurationKey = ConfigurationKeys.StepCounterTargetSettings;
            TargetSettingsEnabledConfigurationKey = ConfigurationKeys.StepCounterTargetSettingsEnabled;
            TargetActivityLabel = _localizationService.GetLocalizedString("WellbeingNormeVan_StepCounter_Graph_Legend_Title");
            TargetSettingsColor = await ColorRepository.Retrieve(ColorKeys.History_Steps_Chart_Legend_PrimaryColor);
        }

        protected override void UpdateCurrentProgress(double overallActivity)
        {
            // The cast truncates toward zero, so 1234.9 becomes 1234. The same truncated value
            // goes to CurrentProgress and to the display.
            CurrentProgress = (int)overallActivity;
            StepsActivityDisplayViewModel.UpdateForGoal((int)overallActivity);
        }

        protected override double CalculatePercentage()
        {
            // The cast to double avoids integer division. For example, 2500 steps against a target
            // of 10000 gives 0.25 * 100 = 25. A Target of 0 gives Infinity, or NaN when progress
            // is also 0, rather than throwing.
            return CurrentProgress / (double)Target * 100;
        }

        protected override void UpdateTarget()
        {
            // Only the target display is refreshed here. The progress display is updated
            // separately in UpdateCurrentProgress.
            StepsActivityTargetDisplayViewModel.UpdateForGoal(Target);
        }
    }
}
