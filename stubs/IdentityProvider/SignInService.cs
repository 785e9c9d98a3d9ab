// Stand-in for the identity provider's sign-in service, which is reached through MSAL and the
// phone's browser and so cannot be had here: it signs in the local test account named by the
// host's settings, keeps it on the phone like MSAL's token cache, and forgets it on logout. The
// access token is unsigned ("alg": "none") and carries the claims the app reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Component.ADB2CAuthorization;
using Component.ADB2CAuthorization.Claims;
using Component.ADB2CAuthorization.Service;
using Microsoft.Identity.Client;
using Newtonsoft.Json;
using Xamarin.Essentials.Interfaces;

namespace IdentityProvider
{
    /// <summary>
    /// The account that signs in; the host's settings name it.
    /// </summary>
    public class TestAccount
    {
        public string UserId { get; set; } = "test-user";

        public string Email { get; set; } = "test.user@example.com";

        public string FirstName { get; set; } = "Test";

        /// <summary>
        /// The account was deleted on another device: silent sign-in fails until it signs up again.
        /// </summary>
        public bool DeletedElsewhere { get; set; }
    }

    public class SignInService : IAuthenticationService, ILogOutService
    {
        private readonly TestAccount _account;
        private readonly IClaimKeysFactory _claimKeysFactory;
        private readonly IUserdataService _userdataService;
        private readonly IWebViewCacheService _webViewCacheService;
        private readonly string _cacheFile;

        public SignInService(TestAccount account, IClaimKeysFactory claimKeysFactory, IFileSystem fileSystem, IUserdataService userdataService, IWebViewCacheService webViewCacheService)
        {
            _account = account;
            _claimKeysFactory = claimKeysFactory;
            _userdataService = userdataService;
            _webViewCacheService = webViewCacheService;
            _cacheFile = Path.Combine(fileSystem.AppDataDirectory, "identity-cache.txt");
            AccountDeleted = account.DeletedElsewhere;
        }

        /// <summary>
        /// The user closes the sign-in browser instead of signing in.
        /// </summary>
        public bool Cancel { get; set; }

        public bool AccountDeleted { get; set; }

        public Task<AuthenticationResult> GetAuthenticationResult(object uiParent)
        {
            if (Cancel)
            {
                throw new MsalClientException("authentication_canceled", "User canceled authentication.");
            }
            // Signing up again creates the account anew.
            AccountDeleted = false;
            File.WriteAllText(_cacheFile, _account.UserId);
            return Task.FromResult(Result());
        }

        public Task<AuthenticationResult> GetAuthenticationResultSilent(object uiParent, string accountID)
        {
            if (!File.Exists(_cacheFile) || File.ReadAllText(_cacheFile) != accountID)
            {
                throw new MsalUiRequiredException("user_null", "No account or login hint was passed to the AcquireTokenSilent call.");
            }
            if (AccountDeleted)
            {
                throw new MsalUiRequiredException("invalid_grant", "AADB2C90128: The account associated with this grant does not exist.");
            }
            return Task.FromResult(Result());
        }

        public async Task<bool> Logout()
        {
            File.Delete(_cacheFile);
            await _userdataService.DeleteAccountInformation();
            await _webViewCacheService.DeleteAllCache();
            return true;
        }

        private AuthenticationResult Result()
        {
            var keys = _claimKeysFactory.ActiveBrandClaimKeys;
            var claims = new Dictionary<string, string>
            {
                { keys.UseridKey, _account.UserId },
                { keys.EmailIdKey, _account.Email },
                { keys.UserFirstNameKey, _account.FirstName },
            };
            var token = $"{Encode(new { alg = "none", typ = "JWT" })}.{Encode(claims)}.";
            var expiresOn = DateTimeOffset.UtcNow.AddHours(1);
            var account = new Account { HomeAccountId = new AccountId(_account.UserId), Username = _account.Email };
            return new AuthenticationResult(token, false, _account.UserId, expiresOn, expiresOn, null, account, null, new string[0], Guid.NewGuid());
        }

        private static string Encode(object value)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value))).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        private class Account : IAccount
        {
            public string Username { get; set; }

            public string Environment => "localhost";

            public AccountId HomeAccountId { get; set; }
        }
    }
}
