using System.Threading.Tasks;

namespace SELLATIX.Apps.Component.ADB2CAuthorization.Service
{
	/// <summary>
	/// Provides the base URLs for the currently active environment.
	/// </summary>
	public interface IUrlService
	{
		Task<string> GetDraladexUseCaseApiBaseUrl();
		
		/// <summary>
		/// The deletion endpoint is resolved per active environment, just like the base URL.
		/// </summary>
		Task<string> GetAccountDeletionUrl();
	}
}
