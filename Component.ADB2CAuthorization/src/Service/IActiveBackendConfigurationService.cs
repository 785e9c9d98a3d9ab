using System.Threading.Tasks;
using Component.ADB2CAuthorization.Model;

namespace Component.ADB2CAuthorization.Service
{
    /// <summary>
    /// Holds which backend configuration is in effect and lets it be changed at runtime.
    /// </summary>
    public interface IActiveBackendConfigurationService
    {
        /// <summary>
        /// Returns the active backed. Depending on the implementation will 
        /// try to recover a previously made selection in some other way.
        /// Note: If Active Backend could not be determined, this method should wait forever!
        /// </summary>
        Task<BackendConfiguration> GetActiveBackendConfiguration();

        /// <summary>
        /// Makes the given configuration the one returned by later GetActiveBackendConfiguration
        /// calls.
        /// </summary>
        Task SetBackendConfigurationActive(BackendConfiguration backendConfiguration);
    }
}
