using System.Threading.Tasks;

namespace SELLATIX.Apps.Component.ADB2CAuthorization.Service
{
	/// <summary>
	/// User Data Service.
	/// Access to the user application.
	/// </summary>
	public interface IUserdataService
	{
		/// <summary>
		/// Saves the account Id.
		/// </summary>
		/// <param name="accountId">Account Id.</param>
		Task SaveAccountId(string accountId);

		/// <summary>
		/// Gets the account Id.
		/// </summary>
		/// <returns>The account Id.</returns>
		Task<string> GetAccountId();
		
		/// <summary>
		/// Deletes the account information.
		/// </summary>
		Task DeleteAccountInformation();
	}
}
