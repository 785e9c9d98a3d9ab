/*
 * Daily progress for activities measured as time spans. The activity is passed to the display view
 * model, and progress is today's minutes as a whole percentage of the daily goal.
 */
using System;
using Component.Contracts;
using Component.Wellbeing.NormeVan.Extensions;
using JetBrains.Annotations;

namespace Component.Wellbeing.NormeVan.ViewModel
{
    [UsedImplicitly]
    public class TimeSpanDailyProgressViewModel : DailyProgressViewModel<TimeSpan>
    {
        public TimeSpanDailyProgressViewModel(IUiThreadService uiThreadService,
                                              IConfigurationService configurationService,
                                              IColorRepository colorRepository,
                                              ILocalizationService localizationService, 
                                              IDeviceInformationService deviceInformationService) : base(uiThreadService, configurationService, colorRepository, localizationService, deviceInformationService)
        {
        }

        protected override void SetDailyActivity(TimeSpan dailyActivity)
        {
            ActivityDisplayViewModel.UpdateForOverview(dailyActivity);
        }

        /// <summary>
        /// Returns 0 when the goal is off; otherwise the result is floored, e.g. 50 of 60 minutes
        /// gives 83.33, shown as 83. It is not capped: 90 of 60 gives 150. A zero goal yields
        /// infinity, or NaN when activity is also zero, from double division.
        /// </summary>
        protected override double CalculateProgress(TimeSpan dailyActivity)
        {
            if (!IsGoalEnabled)
            {
                return 0;
            }

            var minutes = dailyActivity.TotalMinutes;
            var dailyGoalAsMinutes = DailyGoal.TotalMinutes;
            return Math.Floor(minutes / dailyGoalAsMinutes * 100);
        }
    }
}
