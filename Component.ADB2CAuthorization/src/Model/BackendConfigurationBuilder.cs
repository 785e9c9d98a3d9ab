/*
 * Collects a backend configuration step by step: the constructor fills the required settings, and
 * each Set method overwrites one property and returns the builder, so calls chain up to Build.
 */
namespace Component.ADB2CAuthorization.Model
{
    /// <summary>
    /// Builds a <see cref="BackendConfiguration"/> from the required client settings, with the
    /// keychain group and scopes added by chained calls.
    /// </summary>
    public class BackendConfigurationBuilder
    {
        private readonly BackendConfiguration _configuration;

        public BackendConfigurationBuilder(BackendEnvironment environment, string clientId, string tenantName, string tenantId, string signInPolicy)
        {
            // Scopes starts as an empty array, so a configuration built without SetScopes
            // enumerates to nothing rather than null.
            _configuration = new BackendConfiguration
            {
                Environment = environment,
                ClientId = clientId,
                TenantName = tenantName,
                TenantId = tenantId,
                SignInPolicy = signInPolicy,
                Scopes = new string[0],
            };
        }

        public BackendConfigurationBuilder SetIosKeychainSecurityGroups(string iosKeychainSecurityGroups)
        {
            _configuration.IosKeychainSecurityGroups = iosKeychainSecurityGroups;
            return this;
        }

        public BackendConfigurationBuilder SetScopes(params string[] scopes)
        {
            _configuration.Scopes = scopes;
            return this;
        }

        public BackendConfiguration Build()
        {
            // Hands out the builder's single instance, not a copy, so setters called after Build
            // still change the returned configuration.
            return _configuration;
        }
    }
}
