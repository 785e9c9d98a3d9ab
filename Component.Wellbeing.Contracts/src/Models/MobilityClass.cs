/*
 * Numbers six mobility classes from one, matching LongTermActivity's six duration properties by
 * name.
 */
namespace Component.Wellbeing.Contracts.Models
{
    public enum MobilityClass
    {
        Motionless = 1,
        Relaxing = 2,
        LessActive = 3,
        MoreActive = 4,
        Sports = 5,
        StrenuousSports = 6
    }
}
