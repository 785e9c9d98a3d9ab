/*
 * Supplies NorriVio's fixed sign-in backend settings, one BackendConfiguration per environment,
 * through IBackendConfigurationService. GetConfigs builds each entry with a
 * BackendConfigurationBuilder chain: the constructor takes the environment, IDs and B2C policy
 * name, then the keychain group and scopes are set, and Build produces the result. Nothing is
 * fetched or cached, and the returned task is already complete.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Component.ADB2CAuthorization.Model;
using Component.ADB2CAuthorization.Service;

namespace Component.ADB2CAuthorization.BackendConfigs
{
    /// <summary>
    /// Configurations for NorriVio authentication (see T#209174)
    /// </summary>
    public class NorriVioBackendConfiguration : IBackendConfigurationService
    {
        /// <summary>
        /// Builds one configuration per environment for this brand. Only Production and Staging are
        /// listed, so any other environment has no NorriVio entry here.
        /// </summary>
        public Task<IEnumerable<BackendConfiguration>> GetConfigs()
        {
            // Both entries share the same policy name and keychain group. Each asks for two
            // scopes, api and vibeapi, on its own tenant's host.
            var backendConfigurations = new List<BackendConfiguration>
            {
                new BackendConfigurationBuilder(BackendEnvironment.Production,
                                                "BRAND_A_PRODUCTION_CLIENT_ID",
                                                "prodtenanta",
                                                "BRAND_A_PRODUCTION_TENANT_ID",
                                                "B2C_1_signin_norrivio")
                                            .SetIosKeychainSecurityGroups("com.norrivio.draladex")
                                            .SetScopes("https://prodtenanta.example/api-mgt/easyfit.api.fullaccess",
                                            "https://prodtenanta.example/api-mgt/easyfit.vibeapi.fullaccess")
                                            .Build(),
                new BackendConfigurationBuilder(BackendEnvironment.Staging,
                                                "BRAND_A_STAGING_CLIENT_ID",
                                                "stagetenanta",
                                                "BRAND_A_STAGING_TENANT_ID",
                                                "B2C_1_signin_norrivio")
                                            .SetIosKeychainSecurityGroups("com.norrivio.draladex")
                                            .SetScopes("https://stagetenanta.example/api-mgt/easyfit.api.fullaccess",
                                            "https://stagetenanta.example/api-mgt/easyfit.vibeapi.fullaccess")
                                            .Build()
            };
            // The cast is required because Task<T> is not covariant, so a Task<List<...>> cannot
            // be returned where Task<IEnumerable<...>> is declared.
            return Task.FromResult((IEnumerable<BackendConfiguration>) backendConfigurations);
        }
    }
}
