using System.Threading.Tasks;

namespace Component.ADB2CAuthorization.Service
{
    /// <summary>
    /// Service for displaying a loading indicator
    /// </summary>
    public interface IActivityIndicatorService
    {   
        /// <summary>
        /// Displays a loading indicator
        /// </summary>
        Task ShowLoadingIndicator();

        /// <summary>
        /// Hides a loading indicator
        /// </summary>
        Task HideLoadingIndicator();
    }
}
