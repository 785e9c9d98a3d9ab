/*
 * Converts DateTime values between UTC and a given time zone; used for window start and end times.
 */
using System;

namespace Component.Wellbeing.Data.Processing.Services
{
    public interface IDateTimeConverter
    {
        DateTime ConvertTimeToUtc(DateTime dateTime, TimeZoneInfo sourceTimeZone);
        DateTime ConvertTimeFromUtc(DateTime dateTime, TimeZoneInfo destinationTimeZone);
    }
}
