/*
 * Wraps MSAL for Azure AD B2C: interactive sign-in, silent token acquisition and sign-out. Each of
 * these builds a new IPublicClientApplication from the active backend configuration (client id,
 * tenant, sign-in policy and iOS keychain group), so no client object is kept between calls, and
 * accounts are read from that fresh client each time. Interactive sign-in always prompts for
 * account selection and uses the embedded web view only when that toggle is Enabled. Logout clears
 * the B2C accounts, then stored user data, then the web view cache, and turns any exception into
 * false.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Component.ADB2CAuthorization.Extension;
using Component.ADB2CAuthorization.Model;
using Component.ADB2CAuthorization.Service;
using Component.Contracts;
using Component.Contracts.Models;
using Microsoft.Extensions.Logging;
using Microsoft.Identity.Client;

namespace Component.ADB2CAuthorization
{
    [ExcludeFromCodeCoverage]
    public class AuthenticationService : IAuthenticationService, ILogOutService
    {
        private readonly ILogger<AuthenticationService> _logger;
        private readonly IActiveBackendConfigurationService _activeBackendConfigurationService;
        private readonly IWebViewCacheService _webViewCacheService;
        private readonly IUserdataService _userDataService;
        private readonly IApplicationFeatureService _applicationFeatureService;

        public AuthenticationService(ILogger<AuthenticationService> logger,
            IActiveBackendConfigurationService activeBackendConfigurationService,
            IWebViewCacheService webViewCacheService,
            IUserdataService userDataService,
            IApplicationFeatureService applicationFeatureService)
        {
            _logger = logger;
            _activeBackendConfigurationService = activeBackendConfigurationService;
            _webViewCacheService = webViewCacheService;
            _userDataService = userDataService;
            _applicationFeatureService = applicationFeatureService;
        }

        /// <summary>
        /// uiParent becomes MSAL's parent activity or window. MSAL exceptions are not caught here
        /// and reach the caller.
        /// </summary>
        public async Task<AuthenticationResult> GetAuthenticationResult(object uiParent)
        {
            var client = await CreateIPublicClientApplicationAsync();
            var configs = await _activeBackendConfigurationService.GetActiveBackendConfiguration();
            var featureStatus = await _applicationFeatureService.GetApplicationFeatureStatus(
                FeatureToggleKeys.LoginWithEmbeddedWebView);
            _logger.LogInformation("Getting AuthResult");
            var response = await client
                .AcquireTokenInteractive(configs.Scopes)
                .WithPrompt(Prompt.SelectAccount)
                .WithParentActivityOrWindow(uiParent)
                .WithUseEmbeddedWebView(featureStatus == FeatureStatus.Enabled)
                .ExecuteAsync();
            _logger.LogInformation("Received AuthResult");
            return response;
        }

        /// <summary>
        /// uiParent is not used on this path. The account is matched on HomeAccountId.Identifier
        /// with an ordinal, case-sensitive Equals; when nothing matches, FirstOrDefault hands null
        /// to AcquireTokenSilent as the account.
        /// </summary>
        public async Task<AuthenticationResult> GetAuthenticationResultSilent(object uiParent, string accountID)
        {
            _logger.LogInformation($"{nameof(AuthenticationService)}:{nameof(GetAuthenticationResultSilent)}()");
            var client = await CreateIPublicClientApplicationAsync();
            var configs = await _activeBackendConfigurationService.GetActiveBackendConfiguration();
            var accounts = await client.GetAccountsAsync();
            _logger.LogInformation("account counts:-> " + accounts.Count());
            return await client.AcquireTokenSilent(configs.Scopes,
                    accounts.FirstOrDefault(acc => acc.HomeAccountId.Identifier.Equals(accountID)))
                .ExecuteAsync();
        }

        private async Task<IPublicClientApplication> CreateIPublicClientApplicationAsync()
        {
            _logger.LogInformation("create client PublicClientApplicationBuilder");
            var configs = await _activeBackendConfigurationService.GetActiveBackendConfiguration();
            return PublicClientApplicationBuilder
                .Create(configs.ClientId)
                .WithIosKeychainSecurityGroup(configs.IosKeychainSecurityGroups)
                .WithB2CAuthority(
                    $"https://{configs.TenantName}.b2clogin.com/tfp/{configs.TenantId}/{configs.SignInPolicy}")
                .WithRedirectUri($"msal{configs.ClientId}://auth")
                .Build();
        }

        /// <summary>
        /// The steps run in a fixed order. An exception at any step skips the remaining ones and
        /// returns false, so a partial logout is reported as a failure.
        /// </summary>
        public async Task<bool> Logout()
        {
            try
            {
                _logger.LogInformation("Logout method invoked");
                await DeleteAdb2cCache();
                await _userDataService.DeleteAccountInformation();
                await _webViewCacheService.DeleteAllCache();
                _logger.LogInformation("Logout method successful");
                return true;
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, "Logout failed with exception");
                return false;
            }
        }

        private async Task DeleteAdb2cCache()
        {
            _logger.LogInformation("Deleting ADb2c Cache");
            var client = await CreateIPublicClientApplicationAsync();
            var accounts = await client.GetAccountsAsync();
            _logger.LogInformation("Retrieved {AccountCount} accounts", accounts.Count());

            // Accounts are removed one at a time, each removal awaited before the next begins.
            foreach (var account in accounts.ToArray())
            {
                _logger.LogInformation("Deleting ADb2c account {Username}", account.Username);
                await client.RemoveAsync(account);
            }
        }
    }
}
