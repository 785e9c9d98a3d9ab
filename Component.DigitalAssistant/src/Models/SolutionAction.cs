/*
 * Passed to SaveSettings and AddWaitingForBackendAnimation; default(SolutionAction) is First, not
 * None.
 */
namespace Component.DigitalAssistant.Models
{

    public enum SolutionAction
    {
        First,
        More,
        Undo,
        Other,
        Keep,
        None
    }
}
