/*
 * Computes local-midnight bounds for an ActualPeriod from the provider's current time. Today runs
 * from today's midnight to tomorrow's, and any other value maps to the previous day. Start and End
 * each read the provider separately.
 */
using System;
using Component.Contracts;
using Component.Wellbeing.Contracts.Models;
using Component.Wellbeing.Data.Processing.Extensions;
using NodaTime;

namespace Component.Wellbeing.Data.Processing.Utils
{
    internal static class ActualPeriodDates
    {
        public static DateTime Start(ActualPeriod period, IDateTimeProvider dateTimeProvider)
        {
            // Only the date is kept, so a current time such as 15:30 yields 00:00 of that day.
            var localNow = LocalDateTime.FromDateTime(dateTimeProvider.Now).Date;
            var localNowMidnight = localNow.AtMidnight();

            switch (period)
            {
                case ActualPeriod.Today:
                    return localNowMidnight.ToDateTime();
                default:
                    // Every period other than Today starts at yesterday's midnight.
                    return localNowMidnight.PlusDays(-1).ToDateTime();
            }
        }

        /// <summary>
        /// Exclusive end of the range started by Start: Today ends at tomorrow's midnight, any
        /// other period at today's midnight.
        /// </summary>
        public static DateTime End(ActualPeriod period, IDateTimeProvider dateTimeProvider)
        {
            var localNow = LocalDateTime.FromDateTime(dateTimeProvider.Now).Date;
            var localNowMidnight = localNow.AtMidnight();

            switch (period)
            {
                case ActualPeriod.Today:
                    return localNowMidnight.PlusDays(1).ToDateTime();
                default:
                    return localNowMidnight.ToDateTime();
            }
        }
    }
}
