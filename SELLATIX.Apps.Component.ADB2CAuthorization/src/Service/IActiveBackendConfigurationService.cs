using System.Threading.Tasks;
using SELLATIX.Apps.Component.ADB2CAuthorization.Model;

namespace SELLATIX.Apps.Component.ADB2CAuthorization.Service
{
	/// <summary>
	/// Provides access to the active backend configuration.
	/// </summary>
	public interface IActiveBackendConfigurationService
	{
		/// <summary>
		/// Gets the active backend configuration.
		/// </summary>
		Task<BackendConfiguration> GetActiveBackendConfiguration();

		/// <summary>
		/// Sets the active backend configuration.
		/// </summary>
		/// <param name="backendConfiguration">Backend configuration.</param>
		Task SetBackendConfigurationActive(BackendConfiguration backendConfiguration);
	}
}
