using System.Threading.Tasks;

namespace SELLATIX.Apps.Component.PairingIdSync.Services
{
    /// <summary>
    /// Error popups of the setup; each closes with its OK button.
    /// </summary>
    public interface IErrorDialogService
    {
        Task ShowNetworkErrorDialog();

        /// <summary>
        /// The backend could not be reached or refused the request.
        /// </summary>
        Task ShowErrorDialog();
    }
}
