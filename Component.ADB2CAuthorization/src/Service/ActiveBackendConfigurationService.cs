/*
 * Decides which backend configuration is active from the environment name stored in the app's
 * configuration, and stores a new choice. The list of configurations is fetched from the
 * brand-dependent configuration service on each read, so the result follows the active brand.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Component.ADB2CAuthorization.Model;
using Component.Contracts;

namespace Component.ADB2CAuthorization.Service
{
    /// <summary>
    /// The environment the user picked, stored by name; Production until one is picked.
    /// </summary>
    public class ActiveBackendConfigurationService : IActiveBackendConfigurationService
    {
        private readonly IConfigurationService _configurationService;
        private readonly IBackendConfigurationService _backendConfigurationService;

        public ActiveBackendConfigurationService(IConfigurationService configurationService, IBackendConfigurationService backendConfigurationService)
        {
            _configurationService = configurationService;
            _backendConfigurationService = backendConfigurationService;
        }

        public async Task<BackendConfiguration> GetActiveBackendConfiguration()
        {
            var storedEnvironment = await _configurationService.GetConfiguration(ConfigurationKeys.BackendEnvironment);
            // A missing or unknown stored name fails TryParse and means Production. For example, a
            // stored name of Study parses to BackendEnvironment.Study.
            var environment = Enum.TryParse(storedEnvironment, out BackendEnvironment picked) ? picked : BackendEnvironment.Production;
            var configs = await _backendConfigurationService.GetConfigs();
            // If the brand has no configuration for the picked environment, Production is used.
            // First throws InvalidOperationException when there is no Production configuration
            // either.
            return configs.FirstOrDefault(config => config.Environment == environment)
                   ?? configs.First(config => config.Environment == BackendEnvironment.Production);
        }

        /// <summary>
        /// The environment is stored by its name, which other components read too.
        /// </summary>
        public async Task SetBackendConfigurationActive(BackendConfiguration backendConfiguration)
        {
            // Two keys are written: the name, which GetActiveBackendConfiguration reads back, and
            // then the whole configuration object.
            await _configurationService.SetConfiguration(ConfigurationKeys.BackendEnvironment, backendConfiguration.Environment.ToString());
            await _configurationService.SetConfiguration(ConfigurationKeys.BackendConfiguration, backendConfiguration);
        }
    }
}
