using System.Threading.Tasks;

namespace Component.ADB2CAuthorization.Service
{
    /// <summary>
    /// An interface providing methods to get the authentication information from the OAuth/Identity Service.
    /// </summary>
    public interface IOnboardingAuthorizationService
    {
        /// <summary>
        /// Returns an access token from the identity service, for use as a bearer token.
        /// </summary>
        Task<string> GetAccessToken();
    }
}
