/*
 * Resolves the backend API address and the setup web app address for the backend environment
 * stored in configuration. Both public methods share GetUrl, which reads the stored environment
 * name on every call and looks it up in the matching table. A missing name, or a name not in the
 * table, falls back to the Production entry.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Component.Contracts;

namespace SELLATIX.Apps.Component.PairingIdSync.Services
{
    /// <summary>
    /// Picks the addresses of <see cref="Config"/> by the environment name the sign-in part stores
    /// (BackendConfiguration/BackendEnvironment); Production while none is stored.
    /// </summary>
    public class UrlService : IUrlService
    {
        private const string DefaultEnvironment = "Production";

        /// <summary>
        /// Both tables must contain "Production", because GetUrl indexes that key directly as its
        /// fallback; without it the indexer throws KeyNotFoundException.
        /// </summary>
        public static readonly IReadOnlyDictionary<string, string> BaseUrls = new Dictionary<string, string>
        {
            { "Production", Config.ProductionBaseUrl },
            { "Staging", Config.StagingBaseUrl },
            { "Study", Config.StudyBaseUrl },
            { "Testing", Config.TestingBaseUrl },
            { "Development", Config.DevelopmentBaseUrl },
            { "Mock", Config.MockBaseUrl },
        };

        public static readonly IReadOnlyDictionary<string, string> ConfigurationUrls = new Dictionary<string, string>
        {
            { "Production", Config.ProductionConfigurationUrl },
            { "Staging", Config.StagingConfigurationUrl },
            { "Study", Config.StudyConfigurationUrl },
            { "Testing", Config.TestingConfigurationUrl },
            { "Development", Config.DevelopmentConfigurationUrl },
            { "Mock", Config.MockConfigurationUrl },
        };

        private readonly IConfigurationService _configurationService;

        public UrlService(IConfigurationService configurationService)
        {
            _configurationService = configurationService;
        }

        public Task<string> GetConfigurationUrl()
        {
            return GetUrl(ConfigurationUrls);
        }

        public Task<string> GetBaseUrl()
        {
            return GetUrl(BaseUrls);
        }

        private async Task<string> GetUrl(IReadOnlyDictionary<string, string> urls)
        {
            var environment = await _configurationService.GetConfiguration(ConfigurationKeys.BackendEnvironment);
            // "Staging" gives Config.StagingBaseUrl. "staging" finds no entry, because the default
            // comparer is case-sensitive, so the Production address is returned.
            return urls.TryGetValue(environment ?? DefaultEnvironment, out var url) ? url : urls[DefaultEnvironment];
        }
    }
}
