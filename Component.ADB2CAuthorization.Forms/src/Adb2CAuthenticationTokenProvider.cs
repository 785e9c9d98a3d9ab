/*
 * Wraps an access token from the ADB2C authorization service in a bearer AuthenticationToken. The
 * caller's silent flag picks whether the token is fetched without user interaction or through an
 * interactive prompt. Startup registers this class as a singleton under the key "adb2c".
 */
using System;
using System.Threading.Tasks;
using Component.ADB2CAuthorization.Forms.Services;
using Component.Contracts;
using Component.Contracts.Models;
using Microsoft.Extensions.Logging;
using Microsoft.Identity.Client;

namespace Component.ADB2CAuthorization.Forms
{
    public class Adb2CAuthenticationTokenProvider : IAuthenticationTokenProvider
    {
        private readonly IAuthorizationService _authorizationService;
        private readonly IUIContextProvider _uIContextProvider;
        private readonly ILogger<Adb2CAuthenticationTokenProvider> _logger;

        public Adb2CAuthenticationTokenProvider(
            IAuthorizationService authorizationService,
            IUIContextProvider uIContextProvider,
            ILogger<Adb2CAuthenticationTokenProvider> logger)
        {
            _authorizationService = authorizationService;
            _uIContextProvider = uIContextProvider;
            _logger = logger;
        }

        public async Task<AuthenticationToken> GetToken(bool silent = false)
        {
            _logger.LogInformation($"Getting token using adb2c, silent: {silent}");
            // The silent path gets the whole UI context provider plus a false flag, while the
            // interactive path gets only its current UIContext. In both cases the token string is
            // returned unchanged with AuthType "Bearer".
            var accessToken = silent ? await _authorizationService.GetAccessTokenSilently(_uIContextProvider, false)
                                     : await _authorizationService.GetAccessTokenInteractively(_uIContextProvider.UIContext);
            return new AuthenticationToken
            {
                AuthType = "Bearer",
                Token = accessToken
            };
        }
    }
}
