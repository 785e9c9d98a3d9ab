/*
 * Copies a NodaTime LocalDateTime's fields, down to milliseconds, into a DateTime of kind Local
 * without any time zone shift.
 */
using NodaTime;
using System;

namespace Component.Wellbeing.Data.Processing.Extensions
{
    internal static class NodaTimeExtensions
    {
        internal static DateTime ToDateTime(this LocalDateTime localDateTime)
        {
            return new DateTime(localDateTime.Year, localDateTime.Month, localDateTime.Day, localDateTime.Hour, localDateTime.Minute, localDateTime.Second, localDateTime.Millisecond, DateTimeKind.Local);
        }
    }
}
