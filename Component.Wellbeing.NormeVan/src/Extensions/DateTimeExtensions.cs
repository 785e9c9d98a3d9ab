/*
 * Formats a date as day and month only, in the order and with the separator of the current
 * culture's short date pattern.
 */
using System;
using System.Globalization;

namespace Component.Wellbeing.NormeVan.Extensions
{
    public static class DateTimeExtensions
    {
        public static string ToShortDateWithoutYear(this DateTime dateTime)
        {
            DateTimeFormatInfo dtfi = CultureInfo.CurrentCulture.DateTimeFormat;

            // A pattern that starts with a month token puts the month first, otherwise the day
            // leads; numbers are not padded, so 5 March gives 3/5 or 5/3.
            string shortDatePattern = dtfi.ShortDatePattern.TrimStart().StartsWith("m",
                StringComparison.InvariantCultureIgnoreCase)
                ? dateTime.Month + dtfi.DateSeparator + dateTime.Day
                : dateTime.Day + dtfi.DateSeparator + dateTime.Month;

            // Cultures with a dot separator get a trailing dot, so 5 March becomes 5.3. rather
            // than 5.3.
            if (dtfi.DateSeparator == ".")
            {
                shortDatePattern += ".";
            }
            return shortDatePattern;
        }
    }
}
