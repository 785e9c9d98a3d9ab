using System.Threading.Tasks;

namespace SELLATIX.Apps.Component.ADB2CAuthorization.Service
{
	/// <summary>
	/// Platform-specific Web View cache service.
	/// </summary>
	public interface IWebViewCacheService
	{
		/// <summary>
		/// Deletes the all cache.
		/// </summary>
		Task DeleteAllCache();
	}
}
