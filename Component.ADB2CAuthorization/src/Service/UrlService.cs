/*
 * Builds addresses on the use-case API for the active backend environment. The base address comes
 * from a fixed table keyed by environment, looked up with the environment of the configuration
 * that the active backend configuration service reports. The account deletion address appends a
 * fixed path to that base.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Component.ADB2CAuthorization.Model;

namespace Component.ADB2CAuthorization.Service
{
    /// <summary>
    /// Addresses of the use-case API of the active backend environment.
    /// </summary>
    public class UrlService : IUrlService
    {
        /// <summary>
        /// Starts with a slash and is appended directly, so the base addresses in the table carry
        /// no trailing slash.
        /// </summary>
        private const string AccountDeletionPath = "/api/v1/user/account";

        /// <summary>
        /// The use-case API of each environment; the staging environments share one backend, and
        /// so do development and mock.
        /// </summary>
        public static readonly IReadOnlyDictionary<BackendEnvironment, string> DraladexUseCaseApiBaseUrls = new Dictionary<BackendEnvironment, string>
        {
            { BackendEnvironment.Production, "https://usecase-api.example" },
            { BackendEnvironment.Staging, "https://usecase-api-stage.example" },
            { BackendEnvironment.Study, "https://usecase-api-stage.example" },
            { BackendEnvironment.Testing, "https://usecase-api-stage.example" },
            { BackendEnvironment.Development, "https://usecase-api-local.example" },
            { BackendEnvironment.Mock, "https://usecase-api-local.example" },
        };

        private readonly IActiveBackendConfigurationService _activeBackendConfigurationService;

        public UrlService(IActiveBackendConfigurationService activeBackendConfigurationService)
        {
            _activeBackendConfigurationService = activeBackendConfigurationService;
        }

        public async Task<string> GetDraladexUseCaseApiBaseUrl()
        {
            var configuration = await _activeBackendConfigurationService.GetActiveBackendConfiguration();
            // The indexer throws KeyNotFoundException for an environment missing from the table.
            // For example, Testing maps to the staging base address.
            return DraladexUseCaseApiBaseUrls[configuration.Environment];
        }

        public async Task<string> GetAccountDeletionUrl()
        {
            // For Study, this is the staging base address followed by the account path.
            return await GetDraladexUseCaseApiBaseUrl() + AccountDeletionPath;
        }
    }
}
