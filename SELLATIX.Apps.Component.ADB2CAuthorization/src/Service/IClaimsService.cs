using System.Threading.Tasks;

namespace SELLATIX.Apps.Component.ADB2CAuthorization.Service
{
	/// <summary>
	/// Claims service. Parses the authentication response to provide account specific info
	/// </summary>
	public interface IClaimsService
	{
		/// <summary>
		/// Saves the claims.
		/// </summary>
		/// <returns>Task.</returns>
		/// <param name="accessToken">Access token.</param>
		Task SaveClaims(string accessToken);
	}
}
