using System.Threading.Tasks;


namespace Component.ADB2CAuthorization.Service
{
    /// <summary>
    /// An interface providing methods to display respective dialogs related to deleting account.
    /// </summary>
    public interface IAccountDeletionDialogService
    {
        /// <summary>
        /// Shows a dialog to confirm the Delete Account action of user.
        /// </summary>
        Task<bool> ShowAccountDeletionDialog();

        /// <summary>
        /// Shows a dialog to inform user about any error during the operation.
        /// </summary>
        Task<bool> ShowAccountDeletionErrorDialog();

         /// <summary>
        /// Shows a dialog informing the user about an generic error
        /// </summary>
        Task<bool> ShowGenericErrorDialog();
    }
}
