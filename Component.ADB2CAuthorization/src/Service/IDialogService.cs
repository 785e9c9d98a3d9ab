using System.Threading.Tasks;

namespace Component.ADB2CAuthorization.Service
{
    /// <summary>
    /// An interface providing methods to display respective dialogs.
    /// </summary>
    public interface IDialogService
    {
        /// <summary>
        /// Shows the dialog used when no network is available. The returned value reports the
        /// user's choice.
        /// </summary>
        Task<bool> ShowNetworkErrorDialog();

        /// <summary>
        /// This method displays a generic error dialog asynchronously.
        /// </summary>
        Task<bool> ShowErrorDialog();

        /// <summary>
        /// This method displays a dialog with the specified title, message, in which a user can choose to confirm or cancel the operation, asynchronously.
        /// </summary>
        /// <returns>True if the operation is confirmed by a user, otherwise false.</returns>
        Task<bool> ShowDialog(string title, string message, bool isInfoIcon = false, bool isDestructitive = false, bool enableCancelButton = true, string confirmText = "Ok");
    }
}
