using System.Collections.Generic;

namespace Component.ADB2CAuthorization.Model
{
    /// <summary>
    /// Sign-in client settings of one backend environment. It is stored as the active
    /// configuration, so every property is settable.
    /// </summary>
    public class BackendConfiguration
    {
        public BackendEnvironment Environment { get; set; }

        public string ClientId { get; set; }

        public string TenantName { get; set; }

        public string TenantId { get; set; }

        public string SignInPolicy { get; set; }

        public string IosKeychainSecurityGroups { get; set; }

        public IEnumerable<string> Scopes { get; set; }

        /// <summary>
        /// Image names of the shared introduction page, taken from the brand's configuration.
        /// </summary>
        public string IntroductionImage { get; set; }

        public string IntroductionLogo { get; set; }
    }
}
