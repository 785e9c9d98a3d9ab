/*
 * Turns a UTC timestamp into a localized relative phrase, such as "updated 3 hours ago", measured
 * against the injected clock. HumanizeDate walks a ladder of thresholds from under a minute to
 * over two years. It picks a localization key for the first range the elapsed time falls into.
 * FormatLocalizedString then prefixes the shared "updated" text and fills in the count.
 */
using System;
using System.Globalization;
using Component.Contracts;
using Component.Wellbeing.NormeVan.Interfaces;

namespace Component.Wellbeing.NormeVan.Services
{
    public class Humanizer : IHumanizer
    {
        private readonly IDateTimeProvider _dateTimeProvider;
        private readonly ILocalizationService _localizationService;

        public Humanizer(IDateTimeProvider dateTimeProvider, ILocalizationService localizationService)
        {
            _dateTimeProvider = dateTimeProvider;
            _localizationService = localizationService;
        }

        public string HumanizeDate(DateTime dateToBeHumanized)
        {
            // DateTime subtraction ignores Kind, so the argument must also be UTC, or the
            // difference shifts by the local offset.
            DateTime utcCurrentDate = _dateTimeProvider.UtcNow;

            TimeSpan timeSpan = utcCurrentDate - dateToBeHumanized;

            // A date later than now is rejected rather than shown as a future phrase, so any clock
            // skew reaches the caller as an exception.
            if (timeSpan < TimeSpan.Zero)
            {
                throw new NotSupportedException("Negative time difference is not supported by Humanizer");
            }

            // less than a minute
            if (timeSpan < TimeSpan.FromMinutes(1))
            {
                return FormatLocalizedString("Wellbeing_Just_Now");
            }

            // less than 2 minute
            if (timeSpan < TimeSpan.FromMinutes(2))
            {
                return FormatLocalizedString("Wellbeing_One_Minute_Ago");
            }

            // less than one hour
            if (timeSpan < TimeSpan.FromHours(1))
            {
                // In this range the Minutes component equals the whole minutes elapsed, so 45 min
                // 30 s gives 45.
                return FormatLocalizedString("Wellbeing_X_Minutes_Ago", timeSpan.Minutes);
            }

            // less than 2 hours
            if (timeSpan < TimeSpan.FromHours(2))
            {
                return FormatLocalizedString("Wellbeing_One_Hour_Ago");
            }

            // less than 24 hours
            if (timeSpan < TimeSpan.FromDays(1))
            {
                // Hours component of the span, so 5 h 59 min gives 5.
                return FormatLocalizedString("Wellbeing_X_Hours_Ago", timeSpan.Hours);
            }

            // less than 2 days
            if (timeSpan < TimeSpan.FromDays(2))
            {
                return FormatLocalizedString("Wellbeing_One_Day_Ago");
            }

            // less than one week
            if (timeSpan < TimeSpan.FromDays(7))
            {
                // Days component, which is 2 to 6 in this range.
                return FormatLocalizedString("Wellbeing_X_Days_Ago", timeSpan.Days);
            }

            // less than 2 weeks
            if (timeSpan < TimeSpan.FromDays(14))
            {
                return FormatLocalizedString("Wellbeing_One_Week_Ago");
            }

            // less than 1 month ago
            if (timeSpan < TimeSpan.FromDays(31))
            {
                // Whole weeks, 2 to 4 for 14 to 30 days; 30 days gives 4.
                double days = Math.Floor(timeSpan.TotalDays / 7);
                return FormatLocalizedString("Wellbeing_X_Weeks_Ago", (int)days);
            }

            // less than 2 months
            if (timeSpan < TimeSpan.FromDays(60))
            {
                return FormatLocalizedString("Wellbeing_One_Month_Ago");
            }

            // less than 1 year
            if (timeSpan < TimeSpan.FromDays(365))
            {
                // Months are counted as four-week blocks. 200 days gives 28 weeks and 7 months,
                // and values from 2 up to 13 can appear in this range.
                var numberOfWeeks = Math.Floor(timeSpan.TotalDays / 7);
                var numberOfMonths = Math.Floor(numberOfWeeks / 4);

                return FormatLocalizedString("Wellbeing_X_Months_Ago", (int)numberOfMonths);
            }

            // less than 2 years
            if (timeSpan < TimeSpan.FromDays(730))
            {
                return FormatLocalizedString("Wellbeing_One_Year_Ago");
            }

            // Beyond two years the count is a difference of calendar years, not elapsed time. From
            // the last day of one year to the first day three years later, about 732 days, it
            // gives 3.
            int years = utcCurrentDate.Year - dateToBeHumanized.Year;
            return FormatLocalizedString("Wellbeing_X_Years_Ago", years);

        }

        private string FormatLocalizedString(string key, int interval = 0)
        {
            // Every phrase is the localized "updated" text, a space, then the formatted interval
            // text.
            string updatedString = _localizationService.GetLocalizedString("Wellbeing_Updated");

            // The interval fills placeholder {0} with invariant formatting; keys passed without an
            // interval get the default 0, which goes unused if their text has no placeholder.
            string intervalString = string.Format(System.Globalization.CultureInfo.InvariantCulture, _localizationService.GetLocalizedString(key), interval);

            return $"{updatedString} {intervalString}";
        }
    }
}
