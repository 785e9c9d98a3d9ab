using System.Threading.Tasks;

namespace SELLATIX.Apps.Component.PairingIdSync.Services
{
    /// <summary>
    /// Calls of the backend API on behalf of the signed-in user.
    /// </summary>
    public interface IApiService
    {
        /// <summary>
        /// Sends <paramref name="content"/> as JSON to <paramref name="path"/> of the active
        /// environment's API; true when the backend took it.
        /// </summary>
        Task<bool> PostAsync<T>(string path, T content);
    }
}
