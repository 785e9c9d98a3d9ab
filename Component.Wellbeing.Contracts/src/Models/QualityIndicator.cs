/*
 * Grades quality in four steps, with Unknown as the zero default.
 */
namespace Component.Wellbeing.Contracts.Models
{
    public enum QualityIndicator
    {
        Unknown,
        Low,
        Medium,
        High
    }
}
