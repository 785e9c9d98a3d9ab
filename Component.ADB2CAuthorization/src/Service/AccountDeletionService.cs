/*
 * Deletes the signed-in user's account at the backend and then signs out. A confirmation dialog
 * comes first. Only after the user agrees does it read the stored account id, get a token silently
 * for that account, send an authorized DELETE to the account deletion address and, on success,
 * hand over to the logout service, whose answer becomes the result.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Component.ADB2CAuthorization.Service
{
    /// <summary>
    /// Deletes the signed-in account at the backend after the user confirmed it, then signs out.
    /// </summary>
    public class AccountDeletionService : IAccountDeletionService
    {
        private readonly ILogger<AccountDeletionService> _logger;
        private readonly IAccountDeletionDialogService _accountDeletionDialogService;
        private readonly IUserdataService _userdataService;
        private readonly IAuthenticationService _authenticationService;
        private readonly IHttpClient _httpClient;
        private readonly IUrlService _urlService;
        private readonly ILogOutService _logOutService;

        public AccountDeletionService(ILogger<AccountDeletionService> logger,
                                      IAccountDeletionDialogService accountDeletionDialogService,
                                      IUserdataService userdataService,
                                      IAuthenticationService authenticationService,
                                      IHttpClient httpClient,
                                      IUrlService urlService,
                                      ILogOutService logOutService)
        {
            _logger = logger;
            _accountDeletionDialogService = accountDeletionDialogService;
            _userdataService = userdataService;
            _authenticationService = authenticationService;
            _httpClient = httpClient;
            _urlService = urlService;
            _logOutService = logOutService;
        }

        /// <summary>
        /// False when the user cancels or the deletion fails; a failure shows its dialog.
        /// </summary>
        public async Task<bool> DeleteUserAccount()
        {
            // Cancelling returns here, before any token or network call is made.
            if (!await _accountDeletionDialogService.ShowAccountDeletionDialog())
            {
                return false;
            }

            try
            {
                var accountId = await _userdataService.GetAccountId();
                var authenticationResult = await _authenticationService.GetAuthenticationResultSilent(null, accountId);
                // SetBearerToken runs before DeleteAsync so that the request goes out with the
                // access token just obtained.
                _httpClient.SetBearerToken(authenticationResult.AccessToken);
                var response = await _httpClient.DeleteAsync(await _urlService.GetAccountDeletionUrl());
                if (response.IsSuccessStatusCode)
                {
                    return await _logOutService.Logout();
                }

                // A non-success status is logged with its code and shown in the deletion error
                // dialog, and the method then falls through to return false.
                _logger.LogInformation("Account deletion answered {StatusCode}", response.StatusCode);
                await _accountDeletionDialogService.ShowAccountDeletionErrorDialog();
            }
            catch (Exception exception)
            {
                // Any exception from reading the id, getting the token, sending the request or
                // logging out lands here and shows the generic error dialog instead.
                _logger.LogError(exception, "Account deletion failed");
                await _accountDeletionDialogService.ShowGenericErrorDialog();
            }

            // Reached after either failure path, so false here means a failed request or an
            // exception, just as it means a cancel above.
            return false;
        }
    }
}
