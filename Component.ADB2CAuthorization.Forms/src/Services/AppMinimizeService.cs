/*
 * Declares two contracts: one for minimizing the app, and one for getting access tokens through a
 * guided, silent or interactive flow.
 */
using System;
using System.Threading.Tasks;

namespace Component.ADB2CAuthorization.Forms.Services
{
      public interface IAppMinimizeService
    {
        void MinimizeApp();
    }

    public interface IAuthorizationService
    {
        Task<string> GetAccessToken(IUIContextProvider uiContextProvider, Func<Task> navigateToNextPage = null);
        Task<string> GetAccessTokenSilently(IUIContextProvider uiContextProvider, bool isInteractiveAuthenticationRequiredOnFailure = false);
        Task<string> GetAccessTokenInteractively(object uiParent);
    }
}
