/*
 * Supplies the UI object that token requests pass to authentication as their parent.
 */
namespace Component.ADB2CAuthorization.Forms
{
    public interface IUIContextProvider
    {
        object UIContext { get; }
    }
}
