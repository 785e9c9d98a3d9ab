/*
 * Turns a physical activity duration into a total-minute count, the same way for goal, history and
 * overview views. All three update methods call one routine. It stores the localized abbreviations
 * and numeric strings in the base properties, sets the flags to favour total minutes, and raises a
 * change notification for ActivityAsString.
 */
using System;
using System.Globalization;
using Component.Contracts;

namespace Component.Wellbeing.NormeVan.ViewModel.ActivityDisplay
{
    public class PhysicalActivitySumDisplayViewModel : TimeActivitySumDisplayViewModel
    {
        public PhysicalActivitySumDisplayViewModel(
            IUiThreadService uiThreadService,
            ILocalizationService localizationService)
            : base(uiThreadService, localizationService)
        {
        }

        /// <summary>
        /// Ignores the flags and the hour fields and reads only TotalMinutes. For example, 95.7
        /// minutes shows as "95" followed by the minutes abbreviation.
        /// </summary>
        public override string ActivityAsString => $"{TotalMinutes} {MinutesAbbreviation}";

        public override void UpdateForGoal(TimeSpan activity) => Updateinternal(activity);

        public override void UpdateForHistory(TimeSpan activity) => Updateinternal(activity);

        public override void UpdateForOverview(TimeSpan activity) => Updateinternal(activity);

        private void Updateinternal(TimeSpan activity)
        {
            var hoursShortText = LocalizationService.GetLocalizedString("WellbeingNormeVan_TimeFormatShort_Hours");
            var minutesShortText = LocalizationService.GetLocalizedString("WellbeingNormeVan_TimeFormatShort_Minutes");

            HoursAbbreviation = hoursShortText;
            MinutesAbbreviation = minutesShortText;

            TotalMinutes = ((int)activity.TotalMinutes).ToString(CultureInfo.InvariantCulture);
            Hours = activity.Hours.ToString(CultureInfo.InvariantCulture);
            Minutes = activity.Minutes.ToString("D2", CultureInfo.InvariantCulture);
            // Math.Round without a mode rounds halves to even, so 2.5 hours gives "2". The hearing
            // view model rounds away from zero instead.
            TotalHours = Math.Round(activity.TotalHours).ToString(CultureInfo.InvariantCulture);

            ShouldShowTotalHours = false;
            ShouldShowTotalMinutes = true;
            ShouldShowHoursAndMinutes = false;

            // The notification comes after every assignment, so bound text reads the fully updated
            // values.
            OnPropertyChanged(nameof(ActivityAsString));
        }
    }
}
