/*
 * Steps through a historic period as consecutive half-open slots, the last of which holds the end
 * date (the provider's Now unless one is given). The constructor rewinds to the start of the
 * earliest slot and advances one slot length to form the first window. Each MoveNext makes the old
 * end the new start and advances again. GetPeriodsCount tells how many slots the period has.
 */
using System;
using Component.Contracts;
using Component.Wellbeing.Contracts.Models;
using Component.Wellbeing.Data.Processing.Extensions;
using NodaTime;

namespace Component.Wellbeing.Data.Processing.Utils
{
    internal class HistoricPeriodIncrementor
    {
        private readonly HistoricPeriod _period;
        private readonly IDateTimeProvider _dateTimeProvider;
        /// <summary>
        /// Running slot boundary; after construction and after each MoveNext it equals PeriodEnd.
        /// </summary>
        private LocalDateTime _currentTime;

        internal HistoricPeriodIncrementor(HistoricPeriod period, IDateTimeProvider dateTimeProvider, DateTime? endDate = null)
        {
            _period = period;
            _dateTimeProvider = dateTimeProvider;

            InitializeCurrentTime(period, endDate);
            PeriodStart = _currentTime.ToDateTime();
            IncrementCurrentTime();
            PeriodEnd = _currentTime.ToDateTime();
        }


        public DateTime PeriodStart { get; private set; }

        public DateTime PeriodEnd { get; private set; }

        public void MoveNext()
        {
            PeriodStart = PeriodEnd;
            IncrementCurrentTime();
            PeriodEnd = _currentTime.ToDateTime();
        }

        private void InitializeCurrentTime(HistoricPeriod period, DateTime? endDate = null)
        {
            endDate ??= _dateTimeProvider.Now;
            var localEndDateTime = LocalDateTime.FromDateTime(endDate.Value);

            switch (period)
            {
                case HistoricPeriod.ThreeTimesOfToday:
                    _currentTime = localEndDateTime.Date.AtMidnight();
                    break;


                // Previous(Monday) is strictly earlier. On a Wednesday it gives that week's
                // Monday, and -3 weeks then makes four weekly slots ending with the current week.
                // On a Monday it gives last week's Monday, so -2 reaches the same start.
                case HistoricPeriod.LastFourWeeks:
                    var additionalWeekCount = -3;
                    if (localEndDateTime.DayOfWeek == IsoDayOfWeek.Monday)
                    {
                        additionalWeekCount = -2;
                    }

                    _currentTime = localEndDateTime.Date.Previous(IsoDayOfWeek.Monday).AtMidnight().PlusWeeks(additionalWeekCount);
                    break;


                case HistoricPeriod.LastSevenDays:
                    // Going six days back gives seven daily slots ending with the end date's day.
                    _currentTime = localEndDateTime.Date.AtMidnight().PlusDays(-6);
                    break;


                case HistoricPeriod.LastTwelveMonths:
                    _currentTime = localEndDateTime.Date.AtMidnight().PlusMonths(-11);
                    // Snaps to the first of the month: from the 17th, subtracting 16 days gives
                    // day 1, so twelve monthly slots end with the current month.
                    _currentTime = _currentTime.PlusDays(-(_currentTime.Day - 1));
                    break;
            }
        }

        private void IncrementCurrentTime()
        {
            switch (_period)
            {
                case HistoricPeriod.ThreeTimesOfToday:
                    // From midnight the first slot is 12 hours and later ones are 6, giving 00–12,
                    // 12–18 and 18–24 as the three slots of the day.
                    _currentTime = _currentTime.TimeOfDay.TickOfDay == 0
                        ? _currentTime.PlusHours(12)
                        : _currentTime.PlusHours(6);
                    break;


                case HistoricPeriod.LastFourWeeks:
                    _currentTime = _currentTime.PlusWeeks(1);
                    break;


                case HistoricPeriod.LastSevenDays:
                    _currentTime = _currentTime.PlusDays(1);
                    break;


                case HistoricPeriod.LastTwelveMonths:
                    _currentTime = _currentTime.PlusMonths(1);
                    break;
            }
        }

        public int GetPeriodsCount()
        {
            switch (_period)
            {
                case HistoricPeriod.ThreeTimesOfToday:
                    return 3;

                case HistoricPeriod.LastSevenDays:
                    return 7;

                case HistoricPeriod.LastFourWeeks:
                    return 4;

                case HistoricPeriod.LastTwelveMonths:
                    return 12;

                // Unlisted periods report zero slots.
                default:
                    return 0;
            }
        }
    }
}
