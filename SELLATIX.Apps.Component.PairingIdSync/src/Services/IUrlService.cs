using System.Threading.Tasks;

namespace SELLATIX.Apps.Component.PairingIdSync.Services
{
    /// <summary>
    /// Addresses of the active backend environment.
    /// </summary>
    public interface IUrlService
    {
        /// <summary>
        /// The setup web app's address.
        /// </summary>
        Task<string> GetConfigurationUrl();

        /// <summary>
        /// The backend API's address.
        /// </summary>
        Task<string> GetBaseUrl();
    }
}
