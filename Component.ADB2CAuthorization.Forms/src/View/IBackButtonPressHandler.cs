/*
 * Contract for views that handle a back-button press and return a boolean.
 */
namespace Component.ADB2CAuthorization.Forms.View
{
    public interface IBackButtonPressHandler
    {
        bool Handle();
    }
}
