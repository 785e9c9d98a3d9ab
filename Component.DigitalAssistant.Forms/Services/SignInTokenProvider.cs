using System.Threading.Tasks;
using Component.Contracts;
using Component.Contracts.Models;

namespace Component.DigitalAssistant.Forms.Services
{
    /// <summary>
    /// The token the assistant asks for (its scopes AudiologistMobile and
    /// TeleCareAudiologistMobile): the signed-in user's token, from the sign-in provider.
    /// </summary>
    public class SignInTokenProvider : IAuthenticationTokenProvider
    {
        /// <summary>
        /// The broker's name of the sign-in token provider.
        /// </summary>
        public const string SignInProviderName = "adb2c";

        private readonly IAuthenticationService _authenticationService;

        public SignInTokenProvider(IAuthenticationService authenticationService)
        {
            _authenticationService = authenticationService;
        }

        public Task<AuthenticationToken> GetToken(bool silent = false) => _authenticationService.GetToken(SignInProviderName, silent);
    }
}
