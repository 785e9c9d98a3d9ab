using System.Threading.Tasks;

namespace SELLATIX.Apps.Component.ADB2CAuthorization.Service
{
    /// <summary>
    /// Logs the user out.
    /// </summary>
    public interface ILogOutService
    {
        /// <summary>
        /// Method for apply Logout action for the client
        /// </summary>
        Task<bool> Logout();
    }
}
