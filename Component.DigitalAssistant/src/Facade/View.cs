/*
 * Lists the screens IDigitalAssistantAdapter.ShowView takes as navigation targets.
 */
namespace Component.DigitalAssistant.Facade
{
    public enum View
    {
        HomeScreen,
        DigitalAssistant,
        PersonalData,
        Consent,
        Video,
    }
}
