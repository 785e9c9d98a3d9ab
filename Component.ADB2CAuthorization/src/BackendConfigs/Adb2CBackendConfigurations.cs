/*
 * Turns the active brand's own sign-in settings into backend configurations, one for each entry of
 * its Adb2CConfigurations map. Each entry's key names the environment, and its value carries the
 * client settings, which pass through BackendConfigurationBuilder. The introduction images are
 * copied on after Build because the builder has no setters for them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Component.ADB2CAuthorization.Model;
using Component.ADB2CAuthorization.Service;
using Component.Branding;

namespace Component.ADB2CAuthorization.BackendConfigs
{
    /// <summary>
    /// Configurations of a brand that brings its own sign-in settings: one per environment named
    /// in the brand's Adb2CConfigurations.
    /// </summary>
    public class Adb2CBackendConfigurations : IBackendConfigurationService
    {
        private readonly IActiveBrandProvider _activeBrandProvider;

        public Adb2CBackendConfigurations(IActiveBrandProvider activeBrandProvider)
        {
            _activeBrandProvider = activeBrandProvider;
        }

        public async Task<IEnumerable<BackendConfiguration>> GetConfigs()
        {
            var brand = await _activeBrandProvider.GetActiveBrand();
            // Enum.Parse is case-sensitive and throws ArgumentException when a key is not a
            // BackendEnvironment name, which fails the whole call. ToList builds the list once, so
            // callers that enumerate it twice get the same objects.
            return brand.Adb2CConfigurations.Select(entry =>
            {
                var configuration = new BackendConfigurationBuilder(Enum.Parse<BackendEnvironment>(entry.Key),
                                                                    entry.Value.ClientId,
                                                                    entry.Value.TenantName,
                                                                    entry.Value.TenantId,
                                                                    entry.Value.SignInPolicy)
                    .SetIosKeychainSecurityGroups(entry.Value.IosKeychainSecurityGroups)
                    .SetScopes(entry.Value.Scopes)
                    .Build();
                configuration.IntroductionImage = entry.Value.IntroductionImage;
                configuration.IntroductionLogo = entry.Value.IntroductionLogo;
                return configuration;
            }).ToList();
        }
    }
}
