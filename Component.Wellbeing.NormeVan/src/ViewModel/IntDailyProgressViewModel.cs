/*
 * Integer version of the daily progress view model. It passes the day's value to the display view
 * model and turns it into a floored percentage of DailyGoal.
 */
using System;
using Component.Contracts;

namespace Component.Wellbeing.NormeVan.ViewModel
{
    public class IntDailyProgressViewModel : DailyProgressViewModel<int>
    {
        public IntDailyProgressViewModel(
            IUiThreadService uiThreadService,
            IConfigurationService configurationService,
            IColorRepository colorRepository,
            ILocalizationService localizationService,
            IDeviceInformationService deviceInformationService)
            : base(uiThreadService, configurationService, colorRepository, localizationService, deviceInformationService)
        {
        }

        protected override void SetDailyActivity(int dailyActivity)
        {
            ActivityDisplayViewModel.UpdateForOverview(dailyActivity);
        }

        /// <summary>
        /// Returns 0 when the goal is disabled. Otherwise the division is in double, e.g. 2500 of a
        /// 6000 goal gives 41.66, floored to 41. Values above the goal exceed 100, and a zero goal
        /// gives infinity, or NaN for zero activity.
        /// </summary>
        protected override double CalculateProgress(int dailyActivity)
        {
            if (!IsGoalEnabled)
            {
                return 0;
            }

            return Math.Floor(Convert.ToDouble(dailyActivity) / DailyGoal * 100);
        }
    }
}
