/*
 * Experience levels, rising from None at zero to SuperExperienced at three.
 */
namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant
{
    public enum ExperienceLevel
    {
        None = 0,
        Inexperienced = 1,
        Experienced = 2,
        SuperExperienced = 3
    }
}
