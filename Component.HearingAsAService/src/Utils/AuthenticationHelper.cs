/*
 * Builds an HTTP Basic Authorization header value from a user name and password read through the
 * secure configuration service, using the two keys defined in ConfigurationConstant.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using Component.Contracts;

namespace Component.HearingAsAService.Utils
{
    public class AuthenticationHelper
    {
        private readonly ISecureConfigurationService _secureConfigurationService;

        public AuthenticationHelper(ISecureConfigurationService secureConfigurationService) => _secureConfigurationService = secureConfigurationService;

        public async Task<string> GetBasicAuthToken()
        {
            string userName = await _secureConfigurationService.GetConfiguration<string>(ConfigurationConstant.RtAppBasicAuthUsername);
            string password = await _secureConfigurationService.GetConfiguration<string>(ConfigurationConstant.RtAppBasicAuthPassword);

            // For user name u and password p this gives u:p, whose UTF-8 bytes encode to dTpw, so
            // the result is Basic dTpw.
            var authenticationString = userName + ":" + password;
            var base64EncodedAuthenticationString = Convert.ToBase64String(Encoding.UTF8.GetBytes(authenticationString));
            return "Basic " + (base64EncodedAuthenticationString);
        }
    }
}
