using System.Threading.Tasks;
using Microsoft.Identity.Client;

namespace Component.ADB2CAuthorization
{
    /// <summary>
    /// Encapsulates credential life cycle and login process.
    /// </summary>
    public interface IAuthenticationService
    {
        /// <summary>
        /// Gets the results of the authentication process. Should be only called 
        /// after the credentials are being checked with DWP CM (e.g. during this process) once.
        /// </summary>
        /// <param name="uiParent">UIViewController or "Xamarin.Forms.Platform.iOS.EmbedHandler.Context" for OWIN (?).</param>
        /// <returns>Auth result.</returns>
        Task<AuthenticationResult> GetAuthenticationResult(object uiParent);

        /// <summary>
        /// Gets the results of the authentication process without showing any UI elements. To be used when showing
        /// UI elements is not an option, e.g. when handling background tasks.
        /// </summary>
        /// <param name="uiParent">UIViewController or "Xamarin.Forms.Platform.iOS.EmbedHandler.Context" for OWIN (?).</param>
        /// <param name="accountID">In case of more than one account registered, this identifies the account to be used with a login attempt as a silent auth request.</param>
        /// <returns>Auth result.</returns>
        Task<AuthenticationResult> GetAuthenticationResultSilent(object uiParent, string accountID);
    }
}
