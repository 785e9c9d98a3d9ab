/*
 * Delegates conversion between UTC and a given time zone to TimeZoneInfo, so callers can swap the
 * conversion through IDateTimeConverter.
 */
using System;

namespace Component.Wellbeing.Data.Processing.Services
{
    public class DateTimeConverter : IDateTimeConverter
    {
        public DateTime ConvertTimeToUtc(DateTime dateTime, TimeZoneInfo sourceTimeZone)
        {
            return TimeZoneInfo.ConvertTimeToUtc(dateTime, sourceTimeZone);
        }

        public DateTime ConvertTimeFromUtc(DateTime dateTime, TimeZoneInfo destinationTimeZone)
        {
            return TimeZoneInfo.ConvertTimeFromUtc(dateTime, destinationTimeZone);
        }
    }
}
