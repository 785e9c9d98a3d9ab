/*
 * Builds the picker columns for activity targets. Each TargetSettingsList is one column of string
 * values with a unit label. The abstract base fills columns through AddHourInterval and
 * AddMinuteInterval, which create the hours column at the front and the minutes column at the end
 * on first use. Subclasses call CreateIntervals from their own constructors, after the base
 * constructor has loaded the unit labels. The hearing variant offers hours 0–23 and minutes 0–45
 * in 15-minute steps, and the physical variant offers minutes 0–180 in 10-minute steps. The step
 * counter builds a single column of 1,000–25,000 steps on its own.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Component.Contracts;
using Component.Wellbeing.NormeVan.Models;

namespace Component.Wellbeing.NormeVan.ViewModel.Helper;

public abstract class ActivityTargetSettingsTimeIntervalsBase : List<TargetSettingsList>
{
    private readonly string _localizedHoursAbbrevation;
    private readonly string _localizedMinutesAbbrevation;

    protected ActivityTargetSettingsTimeIntervalsBase(ILocalizationService localizationService)
    {
        // With a null localization service both unit labels stay null.
        if (localizationService != null)
        {
            _localizedHoursAbbrevation = localizationService.GetLocalizedString(NormeVan.Helper.LocalizationConstants.WellbeingNormeVanTimeFormatShortHours);
            _localizedMinutesAbbrevation = localizationService.GetLocalizedString(NormeVan.Helper.LocalizationConstants.WellbeingNormeVanTimeFormatShortMinutes);
        }
    }

    protected abstract void CreateIntervals();

    protected void AddHourInterval(int interval)
    {
        // Columns are matched by unit text, so equal hour and minute labels, including both null,
        // make both methods fill one shared column.
        var list = this.FirstOrDefault(col => col.Unit == _localizedHoursAbbrevation);

        if (list is null)
        {
            list = new TargetSettingsList(_localizedHoursAbbrevation);
            // Inserted at index 0 so hours come before minutes whatever order the add methods are
            // called in.
            Insert(0, list);
        }

        // Stored as invariant-culture strings; for example, 5 becomes "5".
        list.Add(interval.ToString(CultureInfo.InvariantCulture));
    }


    protected void AddMinuteInterval(int interval)
    {
        var list = this.FirstOrDefault(col => col.Unit == _localizedMinutesAbbrevation);

        if (list is null)
        {
            list = new TargetSettingsList(_localizedMinutesAbbrevation);
            // Appended, so the minutes column follows any column already present.
            Add(list);
        }

        list.Add(interval.ToString(CultureInfo.InvariantCulture));
    }
}

public class HearingActivityTargetSettingsTimeIntervals : ActivityTargetSettingsTimeIntervalsBase
{
    private const int MaxActivityHoursGoal = 24;
    private const int MaxActivityMinuteGoal = 60;
    private const int MinActivityHoursGoal = 0;
    private const int MinActivityMinuteGoal = 0;
    public static readonly int IncrementPeriodInMinutes = 15;

    public HearingActivityTargetSettingsTimeIntervals(ILocalizationService localizationService)
        : base(localizationService)
    {
        CreateIntervals();
    }

    protected override void CreateIntervals()
    {
        // The upper bound is exclusive, giving hours 0 through 23, 24 values.
        for (var i = MinActivityHoursGoal; i < MaxActivityHoursGoal; i++)
        {
            AddHourInterval(i);
        }

        // Exclusive bound with step 15 gives 0, 15, 30 and 45.
        for (var i = MinActivityMinuteGoal; i < MaxActivityMinuteGoal; i += IncrementPeriodInMinutes)
        {
            AddMinuteInterval(i);
        }
    }
}

public class PhysicalActivityTargetSettingsTimeIntervals : ActivityTargetSettingsTimeIntervalsBase
{
    private const int MaxActivityMinuteGoal = 180;
    private const int MinActivityMinuteGoal = 0;
    public static readonly int IncrementPeriodInMinutes = 10;

    public PhysicalActivityTargetSettingsTimeIntervals(ILocalizationService localizationService)
        : base(localizationService)
    {
        CreateIntervals();
    }

    protected override void CreateIntervals()
    {
        // Inclusive bound with step 10 gives 0, 10, …, 180, 19 values.
        for (var i = MinActivityMinuteGoal; i <= MaxActivityMinuteGoal; i += IncrementPeriodInMinutes)
        {
            AddMinuteInterval(i);
        }
    }
}

public class StepCounterTargetSettingsCountIntervals : List<TargetSettingsList>
{
    private const int MaximumStepsGoal = 25000;
    private const int StepsGoalIncrement = 1000;
    public static readonly int MinimumStepsGoal = 1000;

    public StepCounterTargetSettingsCountIntervals()
    {
        CreateIntervals();
    }

    private void CreateIntervals()
    {
        var list = new TargetSettingsList();

        // Inclusive bound gives 1000, 2000, …, 25000, 25 values.
        for (var i = MinimumStepsGoal; i <= MaximumStepsGoal; i += StepsGoalIncrement)
        {
            list.Add(i.ToString(CultureInfo.InvariantCulture));
        }

        // The unit is a fixed string here, unlike the localized labels of the time columns.
        list.Unit = "steps";
        Add(list);
    }
}
