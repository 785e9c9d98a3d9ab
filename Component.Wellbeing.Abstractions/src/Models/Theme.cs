/*
 * Theme choices; a default-initialized value is Unknown because it equals zero.
 */
namespace Component.Wellbeing.Abstractions.Models
{
    public enum Theme
    {
        Unknown = 0,
        Flat,
        Modern,
    }
}
