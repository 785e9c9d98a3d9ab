/*
 * Contract implemented by NorriVioBackendConfiguration and VibeBackendConfiguration, each
 * returning its own backend list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Component.ADB2CAuthorization.Model;

namespace Component.ADB2CAuthorization.Service
{
    public interface IBackendConfigurationService
    {
        Task<IEnumerable<BackendConfiguration>> GetConfigs();
    }
}
