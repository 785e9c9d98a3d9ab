/*
 * Account management choices: logging out or deleting the account.
 */
namespace SELLATIX.Apps.Component.ADB2CAuthorization.EnumTypes
{
	public enum AccountManagementAction
	{
		Logout,
		DeleteAccount
	}
}
