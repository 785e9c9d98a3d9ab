/*
 * Drives a daily-goal tile for one kind of activity value T. It reads from configuration whether a
 * goal is enabled and what it is, keeps the goal and target display in step with configuration
 * changes, and redraws a circular progress chart and achievement text whenever activity arrives.
 * Subclasses supply how the activity is shown and how it maps to a percentage. Initialize must run
 * before Update for the chart to get its line size and background color, and configuration changes
 * are ignored until Initialize has stored the keys.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using Component.Contracts;
using Component.Contracts.Models;
using Component.Wellbeing.NormeVan.Charts;
using Component.Wellbeing.NormeVan.Extensions;
using Component.Wellbeing.NormeVan.ViewModel.ActivityDisplay;
using Microcharts;
using System.Threading.Tasks;

namespace Component.Wellbeing.NormeVan.ViewModel
{
    public abstract class DailyProgressViewModel<T> : ViewModelBase
    {
        /// <summary>
        /// Chart start angle in degrees; FullPercentage is the cap on the drawn value.
        /// </summary>
        private const float StartAngleValue = 90.0f;
        private const int FullPercentage = 100;

        private string _goalAchieved;
        private string _noGoalSetText;
        private readonly IColorRepository _colorRepository;
        private readonly IConfigurationService _configurationService;
        private readonly ILocalizationService _localizationService;
        private readonly IDeviceInformationService _deviceInformationService;
        private string _achievementText;
        private Color _backgroundColor;
        /// <summary>
        /// Protected so subclasses can compute progress against it; set only through
        /// UpdateDailyGoal.
        /// </summary>
        protected T DailyGoal;
        /// <summary>
        /// The last activity and color passed to Update, kept so that a goal change can redraw
        /// without new data.
        /// </summary>
        private T _currentDailyActivity;
        private Color _foregroundColor;
        private int _lineSize;
        private ConfigurationKey<T> _goalConfigurationKey;
        private ConfigurationKey<bool> _goalEnabledConfigurationKey;
        private bool _isGoalEnabled;
        private bool _isGoalVisible;
        private CircularProgressBar _progressChart;
        private ActivitySumDisplayViewModel<T> _activitySumDisplayViewModel;
        private ActivitySumDisplayViewModel<T> _activityTargetDisplayViewModel;

        /// <summary>
        /// SetDailyActivity pushes the value into the subclass's displays. CalculateProgress
        /// returns a percentage where 100 means the goal is met, and larger values are allowed.
        /// </summary>
        protected abstract void SetDailyActivity(T dailyActivity);
        protected abstract double CalculateProgress(T dailyActivity);

        public bool IsGoalEnabled
        {
            get => _isGoalEnabled;
            set => SetValue(ref _isGoalEnabled, value);
        }

        public bool IsGoalVisible
        {
            get => _isGoalVisible;
            set => SetValue(ref _isGoalVisible, value);
        }

        public string AchievementText
        {
            get => _achievementText;
            set => SetValue(ref _achievementText, value);
        }

        public CircularProgressBar ProgressChart
        {
            get => _progressChart;
            set => SetValue(ref _progressChart, value);
        }

        public ActivitySumDisplayViewModel<T> ActivityDisplayViewModel
        {
            get => _activitySumDisplayViewModel;
            set => SetValue(ref _activitySumDisplayViewModel, value);
        }

        public ActivitySumDisplayViewModel<T> ActivityTargetDisplayViewModel
        {
            get => _activityTargetDisplayViewModel;
            set => SetValue(ref _activityTargetDisplayViewModel, value);
        }

        protected DailyProgressViewModel(IUiThreadService uiThreadService,
                                   IConfigurationService configurationService,
                                   IColorRepository colorRepository,
                                   ILocalizationService localizationService,
                                   IDeviceInformationService deviceInformationService) : base(uiThreadService)
        {
            _configurationService = configurationService;
            _colorRepository = colorRepository;
            _localizationService = localizationService;
            _deviceInformationService = deviceInformationService;
            // Subscribed before the keys exist; OnConfigurationChanged checks the keys for null,
            // so events before Initialize are ignored.
            _configurationService.ConfigurationChanged += OnConfigurationChanged;
        }

        public async Task Initialize(ConfigurationKey<bool> goalEnabledConfigurationKey,
                                     ConfigurationKey<T> goalConfigurationKey,
                                     bool isGoalVisible,
                                     ActivitySumDisplayViewModel<T> activitySumDisplayViewModel,
                                     ActivitySumDisplayViewModel<T> activityTargetDisplayViewModel)
        {
            // Base initialization runs before any goal state is read.
            await Initialize();
            _goalEnabledConfigurationKey = goalEnabledConfigurationKey;
            _goalConfigurationKey = goalConfigurationKey;
            IsGoalEnabled = await _configurationService.GetConfiguration(_goalEnabledConfigurationKey);
            // The non-short-circuit AND of two bools gives the same result as &&: the goal shows
            // only when it is enabled in configuration and the caller asked for it to be visible.
            IsGoalVisible = IsGoalEnabled & isGoalVisible;
            ActivityDisplayViewModel = activitySumDisplayViewModel;
            ActivityTargetDisplayViewModel = activityTargetDisplayViewModel;
            var dailyGoal = await _configurationService.GetConfiguration(_goalConfigurationKey);

            // Applied on the UI thread because UpdateDailyGoal also updates the bound target
            // display.
            await UiThreadService.ExecuteOnUiThread(() => UpdateDailyGoal(dailyGoal));
            ReadTextsFromLocalizationService();
            _backgroundColor = await _colorRepository.Retrieve(ColorKeys.DailyGoals_ProgressBackgroundColor);
            CalculateLineSize();
        }

        /// <summary>
        /// A density of 3.0 gives 10 and exactly 2.0 gives 5; the value becomes the chart's
        /// LineSize.
        /// </summary>
        private void CalculateLineSize()
        {
            var densityLevel = _deviceInformationService.GetDeviceMainDisplayDensity();
            _lineSize = densityLevel > 2.0 ? 10 : 5;
        }

        private void ReadTextsFromLocalizationService()
        {
            _goalAchieved = _localizationService.GetLocalizedString("WellbeingNormeVan_ActivityTile_GoalAchieved");
            _noGoalSetText = _localizationService.GetLocalizedString("WellbeingNormeVan_ActivityTile_Goal_Not_Set");
        }

        /// <summary>
        /// The enabled flag is applied directly on the raising thread. A new goal is applied, and
        /// the chart is redrawn on the UI thread with the last stored activity and color; before
        /// any Update these are the type defaults.
        /// </summary>
        private void OnConfigurationChanged(object sender, ConfigurationChangedEventArgs e)
        {
            if (_goalEnabledConfigurationKey != null &&
                e.TryGetValue(_goalEnabledConfigurationKey, out bool isGoalEnabled))
            {
                IsGoalEnabled = isGoalEnabled;
            }

            if (_goalConfigurationKey == null ||
                !e.TryGetValue(_goalConfigurationKey, out T newGoal))
            {
                return;
            }

            UiThreadService.ExecuteOnUiThread(() =>
            {
                UpdateDailyGoal(newGoal);
                UpdateDailyProgress(_currentDailyActivity, _foregroundColor);
            });
        }

        public async Task Update(T dailyActivity, Color foregroundColor)
        {
            // The stored activity and color are replaced only after the UI update completes, so a
            // goal change handled in between redraws with the previous values.
            await UiThreadService.ExecuteOnUiThread(() => UpdateDailyProgress(dailyActivity, foregroundColor));
            _currentDailyActivity = dailyActivity;
            _foregroundColor = foregroundColor;
        }

        private void UpdateDailyProgress(T dailyActivity, Color foregroundColor)
        {
            SetDailyActivity(dailyActivity);

            var percentage = CalculateProgress(dailyActivity);
            SetAchievementText(percentage);
            DrawProgressBar(percentage, foregroundColor);
        }

        /// <summary>
        /// With the goal disabled, the no-goal text replaces any percentage. Otherwise the
        /// percentage is the only format argument and uses the invariant culture, so 57.5 keeps a
        /// dot as separator whatever the device locale.
        /// </summary>
        private void SetAchievementText(double percentage)
        {
            if (IsGoalEnabled == false)
            {
                AchievementText = _noGoalSetText;
                return;
            }
            AchievementText = string.Format(CultureInfo.InvariantCulture, _goalAchieved, percentage);
        }

        private void UpdateDailyGoal(T dailyGoal)
        {
            DailyGoal = dailyGoal;
            // A goal change can arrive while Initialize awaits, before the target display is
            // assigned; Initialize then reads the stored goal itself.
            _activityTargetDisplayViewModel?.UpdateForGoal(dailyGoal);
        }

        /// <summary>
        /// A new chart object is built on every call. The value is capped at 100, so 130 draws a
        /// full ring and 40 draws 40; the line size and background color come from Initialize.
        /// </summary>
        private void DrawProgressBar(double percentage, Color foregroundColor)
        {
            ProgressChart = new CircularProgressBar
            {
                Entries = new List<Entry>
                {
                    new Entry((float)(percentage > FullPercentage ? FullPercentage : percentage))
                    {   
                        ValueLabel = "value",
                        Color = foregroundColor.ToSKColor()
                    }
                },

                StartAngle = StartAngleValue,
                IsAnimated = true,
                LineSize = _lineSize,
                BackgroundColor = _backgroundColor.ToSKColor()
            };
        }
    }
}
