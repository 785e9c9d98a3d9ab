using System.Threading.Tasks;

namespace Component.ADB2CAuthorization.Service
{
    /// <summary>
    /// Builds URLs that depend on the active backend environment, so results change when the active
    /// configuration changes.
    /// </summary>
    public interface IUrlService
    {
        /// <summary>
        /// Gets the base url of delete account based on the active backend environment.
        /// </summary>
        /// <returns>URL for web view delete account</returns>
        Task<string> GetDraladexUseCaseApiBaseUrl();

        /// <summary>
        /// Gets the url of the delete account page to be opened using web view.
        /// </summary>
        /// <returns>URL of web view delete account</returns>
        Task<string> GetAccountDeletionUrl();
    }
}
