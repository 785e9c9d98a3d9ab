using System.Collections.Generic;
using System.Threading.Tasks;
using SELLATIX.Apps.Component.ADB2CAuthorization.Model;

namespace SELLATIX.Apps.Component.ADB2CAuthorization.Service
{
	/// <summary>
	/// Provides the available backend configurations.
	/// </summary>
	public interface IBackendConfigurationService
	{
		/// <summary>
		/// Gets the configs.
		/// </summary>
		Task<IEnumerable<BackendConfiguration>> GetConfigs();
	}
}
