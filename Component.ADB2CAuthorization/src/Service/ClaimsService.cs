using System;
using System.Text;
using System.Threading.Tasks;
using Component.ADB2CAuthorization.Claims;
using Component.Contracts;
using Newtonsoft.Json.Linq;

namespace Component.ADB2CAuthorization.Service
{
    /// <summary>
    /// Stores the user's id, email and first name from the access token's payload, under the
    /// claim names of the active brand.
    /// </summary>
    public class ClaimsService : IClaimsService
    {
        private readonly IConfigurationService _configurationService;
        private readonly IClaimKeysFactory _claimKeysFactory;

        public ClaimsService(IConfigurationService configurationService, IClaimKeysFactory claimKeysFactory)
        {
            _configurationService = configurationService;
            _claimKeysFactory = claimKeysFactory;
        }

        public async Task SaveClaims(string accessToken)
        {
            var claims = ReadPayload(accessToken);
            var claimKeys = _claimKeysFactory.ActiveBrandClaimKeys;
            await _configurationService.SetConfiguration(ConfigurationKeys.ClaimUserId, (string)claims[claimKeys.UseridKey]);
            await _configurationService.SetConfiguration(ConfigurationKeys.ClaimEmailId, (string)claims[claimKeys.EmailIdKey]);
            await _configurationService.SetConfiguration(ConfigurationKeys.ClaimUserFirstName, (string)claims[claimKeys.UserFirstNameKey]);
        }

        /// <summary>
        /// The token is "header.payload.signature", each part base64url-encoded; the payload is a
        /// JSON object of claims.
        /// </summary>
        private static JObject ReadPayload(string accessToken)
        {
            var payload = accessToken.Split('.')[1].Replace('-', '+').Replace('_', '/');
            payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
            return JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(payload)));
        }
    }
}
