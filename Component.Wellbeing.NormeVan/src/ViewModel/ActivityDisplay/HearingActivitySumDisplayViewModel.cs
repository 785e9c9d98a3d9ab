/*
 * Turns a hearing activity duration into display text for goal, overview and history views. Each
 * update method stores localized hour and minute abbreviations and numeric strings in the
 * inherited properties, then sets which format the view should show. ActivityAsString builds its
 * text from those stored values, so it always reflects the most recent update call.
 */
using System;
using System.Globalization;
using Component.Contracts;

namespace Component.Wellbeing.NormeVan.ViewModel.ActivityDisplay
{
    public class HearingActivitySumDisplayViewModel : TimeActivitySumDisplayViewModel
    {
        public HearingActivitySumDisplayViewModel(
            IUiThreadService uiThreadService,
            ILocalizationService localizationService) : base(uiThreadService, localizationService)
        {
        }

        public override string ActivityAsString => FormatActivityAsString();

        public override void UpdateForGoal(TimeSpan activity) => UpdateInternal(activity);

        /// <summary>
        /// History shows only rounded total hours. The flags are set after the component update, so
        /// a second change notification makes bound text read the final format.
        /// </summary>
        public override void UpdateForHistory(TimeSpan activity)
        {
            UpdateTimeComponentInternal(activity);
            ShouldShowTotalHours = true;
            ShouldShowTotalMinutes = false;
            ShouldShowHoursAndMinutes = false;
            OnPropertyChanged(nameof(ActivityAsString));
        }

        public override void UpdateForOverview(TimeSpan activity) => UpdateInternal(activity);

        /// <summary>
        /// Goal and overview share this path and show hours plus minutes. For example, 90 minutes
        /// gives Hours "1" and Minutes "30".
        /// </summary>
        private void UpdateInternal(TimeSpan activity)
        {
            UpdateTimeComponentInternal(activity);
            ShouldShowTotalHours = false;
            ShouldShowTotalMinutes = false;
            ShouldShowHoursAndMinutes = true;
            OnPropertyChanged(nameof(ActivityAsString));
        }

        private void UpdateTimeComponentInternal(TimeSpan activity)
        {
            var hoursShortText = LocalizationService.GetLocalizedString("WellbeingNormeVan_TimeFormatShort_Hours");
            var minutesShortText = LocalizationService.GetLocalizedString("WellbeingNormeVan_TimeFormatShort_Minutes");

            HoursAbbreviation = hoursShortText;
            MinutesAbbreviation = minutesShortText;

            // The cast drops fractional minutes. AwayFromZero rounds half hours up, so 90 minutes
            // gives TotalHours "2".
            TotalMinutes = ((int)activity.TotalMinutes).ToString(CultureInfo.InvariantCulture);
            TotalHours = Math.Round(activity.TotalHours, 0, MidpointRounding.AwayFromZero).ToString(CultureInfo.InvariantCulture);

            Hours = activity.Hours.ToString(CultureInfo.InvariantCulture);
            // D2 pads minutes to two digits, so 5 becomes "05".
            Minutes = activity.Minutes.ToString("D2", CultureInfo.InvariantCulture);

            OnPropertyChanged(nameof(ActivityAsString));
        }

        /// <summary>
        /// Only ShouldShowTotalHours selects the format; every other flag combination falls back to
        /// hours and minutes.
        /// </summary>
        private string FormatActivityAsString()
        {
            return ShouldShowTotalHours
                ? $"{TotalHours} {HoursAbbreviation}"
                : $"{Hours} {HoursAbbreviation} {Minutes} {MinutesAbbreviation}";
        }
    }
}
