using System;
using System.Threading.Tasks;
using SELLATIX.Apps.Component.ADB2CAuthorization.Model;

namespace SELLATIX.Apps.Component.ADB2CAuthorization.Service
{
	/// <summary>
	/// Defines the account management service.
	/// Account management flow: Prompts to choose between A) Logout action and B) Delete account action 
	/// Triggers respective subsequent action or ignore on user selection
	/// </summary>
	public interface IAccountManagementService
	{
		/// <summary>
		/// Manage user account
		/// </summary>
		/// <param name="manageAccountOperationCompletionHandler">Manage account call back handler</param>
		/// <returns>Task.</returns>
		Task ManageUserAccount(Action<ManageAccountResult> manageAccountOperationCompletionHandler = null);
	}
}
