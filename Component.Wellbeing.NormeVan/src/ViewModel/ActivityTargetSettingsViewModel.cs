/*
 * Shows and edits a time-based activity target for either physical or hearing activity on top of
 * the generic target-settings base. Initialize first points the base at the category's
 * configuration keys, label, color and pair of display view models, then hands over to
 * base.Initialize. Progress arrives as milliseconds and is turned into a TimeSpan for the
 * current-activity display, while the target feeds a second display. The percentage compares the
 * two.
 */
using System;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Wellbeing.NormeVan.Helper;
using Component.Wellbeing.NormeVan.Services;
using Component.Wellbeing.NormeVan.ViewModel.ActivityDisplay;

namespace Component.Wellbeing.NormeVan.ViewModel
{
    public class ActivityTargetSettingsViewModel : TargetSettingsViewModel<TimeSpan>
    {
        private readonly ILocalizationService _localizationService;

        /// <summary>
        /// Each category holds two display models of the same type, one for current progress and
        /// one for the target; with transient registration the container injects a separate
        /// instance for each.
        /// </summary>
        private readonly PhysicalActivitySumDisplayViewModel _physicalActivityDisplayViewModel;
        private readonly PhysicalActivitySumDisplayViewModel _physicalActivityTargetDisplayViewModel;

        private readonly HearingActivitySumDisplayViewModel _hearingActivityDisplayViewModel;
        private readonly HearingActivitySumDisplayViewModel _hearingActivityTargetDisplayViewModel;

        /// <summary>
        /// Null until Initialize runs for PhysicalActivity or HearingActivity, which is why
        /// UpdateCurrentProgress uses a null-conditional call.
        /// </summary>
        private ActivitySumDisplayViewModel<TimeSpan> _activityDisplayViewModel;
        public ActivitySumDisplayViewModel<TimeSpan> ActivityDisplayViewModel
        {
            get { return _activityDisplayViewModel; }
            set { SetValue(ref _activityDisplayViewModel, value); }
        }

        private ActivitySumDisplayViewModel<TimeSpan> _activityTargetDisplayViewModel;
        public ActivitySumDisplayViewModel<TimeSpan> ActivityTargetDisplayViewModel
        {
            get { return _activityTargetDisplayViewModel; }
            set { SetValue(ref _activityTargetDisplayViewModel, value); }
        }

        public ActivityTargetSettingsViewModel(
            IUiThreadService uiThreadService,
            ILocalizationService localizationService,
            IConfigurationService configurationService,
            IColorRepository colorRepository,
            IPopupNavigationService popupNavigationService,
            IGuestModeService guestModeService,
            ActivityTargetSettingsPopupViewModel targetSettingsPopupViewModel,
            PhysicalActivitySumDisplayViewModel physicalActivityDisplayViewModel,
            HearingActivitySumDisplayViewModel hearingActivityDisplayViewModel,
            PhysicalActivitySumDisplayViewModel physicalActivityTargetDisplayViewModel,
            HearingActivitySumDisplayViewModel hearingActivityTargetDisplayViewModel) : base(uiThreadService, localizationService, configurationService, colorRepository, popupNavigationService, guestModeService, targetSettingsPopupViewModel)
        {
            _localizationService = localizationService;
            _physicalActivityDisplayViewModel = physicalActivityDisplayViewModel;
            _hearingActivityDisplayViewModel = hearingActivityDisplayViewModel;
            _physicalActivityTargetDisplayViewModel = physicalActivityTargetDisplayViewModel;
            _hearingActivityTargetDisplayViewModel = hearingActivityTargetDisplayViewModel;
        }

        public override async Task Initialize(NormeVanCategory category)
        {
            // Uses two independent checks rather than else-if; a category matching neither leaves
            // the keys, label, color and display models unset.
            if (category == NormeVanCategory.PhysicalActivity)
            {
                await InitializeForPhysicalActivity();
            }

            if (category == NormeVanCategory.HearingActivity)
            {
                await InitializeForHearingActivity();
            }

            // Called after the category setup so the base initialization sees the keys, label,
            // color and displays set above.
            await base.Initialize(category);
        }

        async Task InitializeForPhysicalActivity()
        {
            TargetSettingsConfigurationKey = ConfigurationKeys.PhysicalActivityTargetSettings;
            TargetSettingsEnabledConfigurationKey = ConfigurationKeys.PhysicalActivityTargetSettingsEnabled;
            TargetActivityLabel = _localizationService.GetLocalizedString("WellbeingNormeVan_TargetSettings_Activity");
            TargetSettingsColor = await ColorRepository.Retrieve(ColorKeys.History_ModerateActivity_Chart_Legend_PrimaryColor);
            ActivityDisplayViewModel = _physicalActivityDisplayViewModel;
            ActivityTargetDisplayViewModel = _physicalActivityTargetDisplayViewModel;
        }

        async Task InitializeForHearingActivity()
        {
            TargetSettingsConfigurationKey = ConfigurationKeys.HearingActivityTargetSettings;
            TargetSettingsEnabledConfigurationKey = ConfigurationKeys.HearingActivityTargetSettingsEnabled;
            TargetActivityLabel = _localizationService.GetLocalizedString("WellbeingNormeVan_Hearing_Graph_Legend_Title");
            TargetSettingsColor = await ColorRepository.Retrieve(ColorKeys.History_HearingActivity_Chart_Legend_PrimaryColor);
            ActivityDisplayViewModel = _hearingActivityDisplayViewModel;
            ActivityTargetDisplayViewModel = _hearingActivityTargetDisplayViewModel;
        }

        protected override void UpdateCurrentProgress(double overallActivity)
        {
            // overallActivity is taken as milliseconds: 1,800,000 becomes a 30-minute
            // CurrentProgress.
            CurrentProgress = TimeSpan.FromMilliseconds(overallActivity);
            ActivityDisplayViewModel?.UpdateForGoal(CurrentProgress);
        }

        protected override double CalculatePercentage()
        {
            // Returns the ratio as a percentage: 15 min of progress against a 30 min target gives
            // 15 / 30 × 100 = 50, and the result goes above 100 once the target is exceeded. With
            // a zero target, double division yields Infinity, or NaN for zero progress, rather
            // than throwing.
            return CurrentProgress.TotalMilliseconds / Target.TotalMilliseconds * 100;
        }

        protected override void UpdateTarget()
        {
            // Pushes the current Target into the target display, which Initialize sets for the two
            // supported categories.
            ActivityTargetDisplayViewModel.UpdateForGoal(Target);
        }
    }
}
