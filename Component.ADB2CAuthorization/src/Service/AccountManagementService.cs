/*
 * Opens the account management page through navigation and passes the caller's completion handler
 * as a navigation parameter.
 */
using System;
using System.Threading.Tasks;
using Component.ADB2CAuthorization.Model;
using Component.Contracts;
using Component.Core.Navigation;

namespace Component.ADB2CAuthorization.Service
{
    /// <summary>
    /// Opens account management, which reports each finished action to the handler.
    /// </summary>
    public class AccountManagementService : IAccountManagementService
    {
        private readonly INavigationService _navigationService;

        public AccountManagementService(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public Task ManageUserAccount(Action<ManageAccountResult> manageAccountOperationCompletionHandler = null)
        {
            var parameters = new NavigationParameters();
            // The key must match the one the account management page reads. A null handler is
            // passed along as it is, so callers need not supply one.
            parameters.Add("actionCompletionHandler", manageAccountOperationCompletionHandler);
            return _navigationService.NavigateAsync(Constants.AccountManagementPageViewPath, parameters);
        }
    }
}
