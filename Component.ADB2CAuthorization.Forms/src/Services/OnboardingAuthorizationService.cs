/*
 * Gets tokens for onboarding by handing the injected UI context provider to the authorization
 * service, so callers don't need a UI context.
 */
using System.Threading.Tasks;
using Component.ADB2CAuthorization.Service;
using Microsoft.Extensions.Logging;

namespace Component.ADB2CAuthorization.Forms.Services
{
    public class OnboardingAuthorizationService : IOnboardingAuthorizationService
    {
        private readonly ILogger<OnboardingAuthorizationService> _logger;
        private readonly IAuthorizationService _authorizationService;
        private readonly IUIContextProvider _uIContextProvider;

        public OnboardingAuthorizationService(ILogger<OnboardingAuthorizationService> logger, IAuthorizationService authorizationService, IUIContextProvider uIContextProvider)
        {
            _logger = logger;
            _authorizationService = authorizationService;
            _uIContextProvider = uIContextProvider;
        }

        public Task<string> GetAccessToken()
        {
            _logger.LogInformation("Getting  access token via onboarding");
            // Interactive fallback is enabled, so an offline device or a failed silent renewal can
            // still lead to dialogs or the login UI.
            return _authorizationService.GetAccessTokenSilently(_uIContextProvider, true);
        }
    }
}
