using System.Threading.Tasks;

namespace SELLATIX.Apps.Component.ADB2CAuthorization.Service
{
	/// <summary>
	/// Communicates with backend to delete user account data.
	/// </summary>
	public interface IAccountDeletionService
	{
		/// <summary>
		/// Deletes the user account.
		/// </summary>
		/// <returns>Bool that represents if the request was successfully <c>true</c> else <c>false</c>.</returns>
		Task<bool> DeleteUserAccount();
	}
}
