/*
 * Chooses the list of backend configurations by the active brand. The Vibe and NorriVio lists come
 * from their own configuration classes, which are created anew on each call. Any other brand falls
 * through to the injected Adb2CBackendConfigurations, which reads the brand's own settings.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Component.ADB2CAuthorization.BackendConfigs;
using Component.ADB2CAuthorization.Model;

namespace Component.ADB2CAuthorization.Service
{
    /// <summary>
    /// The environments of the active brand: Vibe and NorriVio have their own lists, every other
    /// brand brings its settings with it.
    /// </summary>
    public class BackendConfigurationService : IBackendConfigurationService
    {
        private readonly IActiveBrandIdentifierProvider _activeBrandIdentifierProvider;
        private readonly Adb2CBackendConfigurations _adb2CBackendConfigurations;

        public BackendConfigurationService(IActiveBrandIdentifierProvider activeBrandIdentifierProvider, Adb2CBackendConfigurations adb2CBackendConfigurations)
        {
            _activeBrandIdentifierProvider = activeBrandIdentifierProvider;
            _adb2CBackendConfigurations = adb2CBackendConfigurations;
        }

        public Task<IEnumerable<BackendConfiguration>> GetConfigs()
        {
            // The brand is checked on every call rather than once, so the list follows a change of
            // active brand. BrandIdentifier.Other, and any value not listed, takes the default
            // branch.
            switch (_activeBrandIdentifierProvider.GetActiveBrand())
            {
                case BrandIdentifier.Vibe:
                    return new VibeBackendConfiguration().GetConfigs();
                case BrandIdentifier.NorriVio:
                    return new NorriVioBackendConfiguration().GetConfigs();
                default:
                    return _adb2CBackendConfigurations.GetConfigs();
            }
        }
    }
}
