using System.Net.Http;
using System.Threading.Tasks;

namespace SELLATIX.Apps.Component.ADB2CAuthorization.Service
{
	/// <summary>
	/// Provides methods to make REST service calls.
	/// </summary>
	public interface IHttpClient
	{
		/// <summary>
		/// Sends a delete request to the given uri.
		/// </summary>
		Task<HttpResponseMessage> DeleteAsync(string uri);

		/// <summary>
		/// Sets the bearer token.
		/// </summary>
		void SetBearerToken(string authToken);
	}
}
