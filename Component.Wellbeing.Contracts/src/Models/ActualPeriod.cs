/*
 * Declares a single current period, Today, which is the zero default.
 */
namespace Component.Wellbeing.Contracts.Models
{
    public enum ActualPeriod
    {
        Today
    }
}
