using System.Threading.Tasks;

namespace Component.ADB2CAuthorization.Service
{
    /// <summary>
    /// Service that can remove cache from WebView
    /// </summary>
    public interface IWebViewCacheService
    {
        /// <summary>
        /// Removes cache from WebView
        /// </summary>
        Task DeleteAllCache();
    }
}
