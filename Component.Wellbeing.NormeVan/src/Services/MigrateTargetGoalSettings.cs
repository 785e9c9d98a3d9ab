/*
 * Fills in default step, physical activity and hearing activity goals when their stored values are
 * still zero. Each setting is checked and written on its own, so goals that are already set are
 * kept and running it again changes nothing.
 */
using Component.Contracts;
using Component.Wellbeing.NormeVan.ViewModel.Helper;
using System;
using System.Threading.Tasks;

namespace Component.Wellbeing.NormeVan.Services
{
    public class MigrateTargetGoalSettings : IMigrateTargetGoalSettings
    {
        private readonly IConfigurationService _configurationService;

        public MigrateTargetGoalSettings(IConfigurationService configurationService)
        {
            _configurationService = configurationService;
        }

        public async Task Migrate()
        {
            // A stored step goal of 0 is replaced by the minimum steps goal from the count
            // intervals helper.
            if (await _configurationService.GetConfiguration<int>(ConfigurationKeys.StepCounterTargetSettings) == 0)
            {
                await _configurationService.SetConfiguration(ConfigurationKeys.StepCounterTargetSettings, StepCounterTargetSettingsCountIntervals.MinimumStepsGoal);
            }
            if (await _configurationService.GetConfiguration<TimeSpan>(ConfigurationKeys.PhysicalActivityTargetSettings) == TimeSpan.Zero)
            {
                // A zero duration becomes one increment period of the matching time intervals
                // helper, converted from minutes.
                await _configurationService.SetConfiguration(ConfigurationKeys.PhysicalActivityTargetSettings, TimeSpan.FromMinutes(PhysicalActivityTargetSettingsTimeIntervals.IncrementPeriodInMinutes));
            }
            if (await _configurationService.GetConfiguration<TimeSpan>(ConfigurationKeys.HearingActivityTargetSettings) == TimeSpan.Zero)
            {
                // The same rule applies to the hearing goal, using its own increment period.
                await _configurationService.SetConfiguration(ConfigurationKeys.HearingActivityTargetSettings, TimeSpan.FromMinutes(HearingActivityTargetSettingsTimeIntervals.IncrementPeriodInMinutes));
            }
        }
    }
}
