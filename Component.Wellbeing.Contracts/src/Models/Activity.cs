/*
 * Names five activity kinds, Wearing through Steps, with implicit values zero to four.
 */
namespace Component.Wellbeing.Contracts.Models
{
    public enum Activity
    {
        Wearing,
        ModerateMovement,
        FastMovement,
        Social,
        Steps
    }
}
