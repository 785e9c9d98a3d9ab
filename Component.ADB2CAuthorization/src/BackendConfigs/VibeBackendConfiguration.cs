/*
 * Supplies the Vibe brand's fixed backend settings to consumers of IBackendConfigurationService.
 * GetConfigs builds each BackendConfiguration through a BackendConfigurationBuilder chain. The
 * constructor takes the environment, IDs and B2C policy name, SetIosKeychainSecurityGroups and
 * SetScopes add the iOS keychain group and API scope, and Build finishes the entry. Each
 * BackendEnvironment value appears at most once in the list, and every entry uses the same
 * keychain group. The list is built synchronously and returned inside an already completed task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Component.ADB2CAuthorization.Model;
using Component.ADB2CAuthorization.Service;

namespace Component.ADB2CAuthorization.BackendConfigs
{
    /// <summary>
    /// Configurations for Vibe authentication (see T#153269)
    /// </summary>
    public class VibeBackendConfiguration : IBackendConfigurationService
    {
        /// <summary>
        /// Returns five entries. Production uses its own tenant values. Study, Testing, Development
        /// and Mock are all built from identical staging client ID, tenant, host, policy and scope
        /// arguments. A change to the staging values must therefore be repeated in all four
        /// entries.
        /// </summary>
        public Task<IEnumerable<BackendConfiguration>> GetConfigs()
        {
            // Unlike the NorriVio list, there is no Staging entry here, and the fourth constructor
            // argument is a host name rather than a tenant ID. Each entry requests only the vibe
            // API scope.
            var backendConfigurations = new List<BackendConfiguration>
            {
                new BackendConfigurationBuilder(BackendEnvironment.Production,
                                                "BRAND_B_PRODUCTION_CLIENT_ID",
                                                "prodtenantb",
                                                "prodtenantb.example",
                                                "B2C_1_signin_vibe")
                                            .SetIosKeychainSecurityGroups("com.allebex.draladex")
                                            .SetScopes("https://prodtenantb.example/api-mgt/easyfit.vibeapi.fullaccess")
                                            .Build(),
                new BackendConfigurationBuilder(BackendEnvironment.Study,
                                                "BRAND_B_STAGING_CLIENT_ID",
                                                "stagetenantb",
                                                "stagetenantb.example",
                                                "B2C_1_signin_vibe")
                                            .SetIosKeychainSecurityGroups("com.allebex.draladex")
                                            .SetScopes("https://stagetenantb.example/api-mgt/easyfit.vibeapi.fullaccess")
                                            .Build(),
                new BackendConfigurationBuilder(BackendEnvironment.Testing,
                                                "BRAND_B_STAGING_CLIENT_ID",
                                                "stagetenantb",
                                                "stagetenantb.example",
                                                "B2C_1_signin_vibe")
                                            .SetIosKeychainSecurityGroups("com.allebex.draladex")
                                            .SetScopes("https://stagetenantb.example/api-mgt/easyfit.vibeapi.fullaccess")
                                            .Build(),
                new BackendConfigurationBuilder(BackendEnvironment.Development,
                                                "BRAND_B_STAGING_CLIENT_ID",
                                                "stagetenantb",
                                                "stagetenantb.example",
                                                "B2C_1_signin_vibe")
                                            .SetIosKeychainSecurityGroups("com.allebex.draladex")
                                            .SetScopes("https://stagetenantb.example/api-mgt/easyfit.vibeapi.fullaccess")
                                            .Build(),
                new BackendConfigurationBuilder(BackendEnvironment.Mock,
                                                "BRAND_B_STAGING_CLIENT_ID",
                                                "stagetenantb",
                                                "stagetenantb.example",
                                                "B2C_1_signin_vibe")
                                            .SetIosKeychainSecurityGroups("com.allebex.draladex")
                                            .SetScopes("https://stagetenantb.example/api-mgt/easyfit.vibeapi.fullaccess")
                                            .Build()
                                    };

            // The upcast lets a completed Task of the declared interface type be returned without
            // await. Every call builds new configuration objects.
            return Task.FromResult((IEnumerable<BackendConfiguration>) backendConfigurations);
        }
    }
}
