/*
 * Unknown is -1, so default(AcousticContext), which is 0, is CalmEnvironment rather than Unknown.
 */
namespace Component.DigitalAssistant.Wrapper.Model
{
    public enum AcousticContext
    {
        Unknown = -1,

        CalmEnvironment = 0,

        ChallengingEnvironment = 1,

        Music = 2,

        Car = 3
    }
}
