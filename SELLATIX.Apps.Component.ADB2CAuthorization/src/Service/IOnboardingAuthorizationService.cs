using System.Threading.Tasks;

namespace SELLATIX.Apps.Component.ADB2CAuthorization.Service
{
	/// <summary>
	/// Service responsible for obtaining access tokens for the onboarding portion of the application. Enables public
	/// calls to gain registration information for the unregistered portion of the app.
	/// </summary>
	public interface IOnboardingAuthorizationService
	{
		/// <summary>
		/// Returns a token for public onboarding calls made before the user has registered.
		/// </summary>
		Task<string> GetAccessToken();
	}
}
