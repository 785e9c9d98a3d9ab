/*
 * Lists four look-back ranges, from three times today to twelve months.
 */
namespace Component.Wellbeing.Contracts.Models
{
    public enum HistoricPeriod
    {
        ThreeTimesOfToday,
        LastSevenDays,
        LastFourWeeks,
        LastTwelveMonths
    }
}
