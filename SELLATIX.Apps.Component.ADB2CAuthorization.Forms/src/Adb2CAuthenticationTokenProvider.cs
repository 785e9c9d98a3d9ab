/*
 * Supplies bearer tokens for the "adb2c" scheme by handing the request to the authorization
 * service and wrapping the returned string. The caller's flag chooses between a silent request and
 * an interactive one.
 */
using SELLATIX.Apps.Component.ADB2CAuthorization.Forms.Services;
using Component.Contracts;
using Component.Contracts.Models;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;

namespace SELLATIX.Apps.Component.ADB2CAuthorization.Forms
{
    public class Adb2CAuthenticationTokenProvider : IAuthenticationTokenProvider
    {
        private readonly IAuthorizationService _authorizationService;
        private readonly IUIContextProvider _uIContextProvider;
        private readonly ILogger<Adb2CAuthenticationTokenProvider> _logger;

        public Adb2CAuthenticationTokenProvider(IAuthorizationService authorizationService, IUIContextProvider uIContextProvider, ILogger<Adb2CAuthenticationTokenProvider> logger)
        {
            _authorizationService = authorizationService;
            _uIContextProvider = uIContextProvider;
            _logger = logger;
        }

        public async Task<AuthenticationToken> GetToken(bool silent = false)
        {
            _logger.LogInformation($"Getting token using adb2c, silent: {silent}");

            // The silent path gets the whole UI context provider and is passed the flag again,
            // which is always true there. The interactive path gets only the provider's current
            // UIContext.
            var accessToken = silent
                ? await _authorizationService.GetAccessTokenSilently(_uIContextProvider, silent)
                : await _authorizationService.GetAccessTokenInteractively(_uIContextProvider.UIContext);
            // Either result is wrapped with AuthType "Bearer".
            return new AuthenticationToken { AuthType = "Bearer", Token = accessToken };
        }
    }
}
