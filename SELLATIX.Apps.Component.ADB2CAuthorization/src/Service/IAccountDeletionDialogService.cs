using System.Threading.Tasks;

namespace SELLATIX.Apps.Component.ADB2CAuthorization.Service
{
	/// <summary>
	/// Shows dialog messages like error or account deletion verification when needed.
	/// </summary>
	public interface IAccountDeletionDialogService
	{
		/// <summary>
		/// Shows the account deletion dialog.
		/// </summary>
		Task<bool> ShowAccountDeletionDialog();

		/// <summary>
		/// Shows the account deletion error dialog.
		/// </summary>
		Task<bool> ShowAccountDeletionErrorDialog();
		
		/// <summary>
		/// Shows the generic error dialog.
		/// </summary>
		Task<bool> ShowGenericErrorDialog();
	}
}
