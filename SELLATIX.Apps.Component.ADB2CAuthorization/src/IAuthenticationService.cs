/*
 * Obtains an MSAL AuthenticationResult, either through a UI parent or silently for a given account
 * id.
 */
using System.Threading.Tasks;
using Microsoft.Identity.Client;

namespace SELLATIX.Apps.Component.ADB2CAuthorization
{
	public interface IAuthenticationService
	{
		Task<AuthenticationResult> GetAuthenticationResult(object uiParent);

		Task<AuthenticationResult> GetAuthenticationResultSilent(object uiParent, string accountID);
	}
}
