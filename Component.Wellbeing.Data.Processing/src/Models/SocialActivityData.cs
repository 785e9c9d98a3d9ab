/*
 * Social activity levels, written by name when serialized with StringEnumConverter.
 */
namespace Component.Wellbeing.Data.Processing.Models
{
    public enum SocialActivityData
    {
        NotSupported = 0,
        Low = 1,
        Medium = 2,
        High = 3,
        VeryHigh = 4
    }
}
