using System.Net.Http;
using System.Threading.Tasks;

namespace Component.ADB2CAuthorization.Service
{
    public interface IHttpClient
    {
        /// <summary>
        /// Sets the bearer token on later requests, so call it before DeleteAsync.
        /// </summary>
        void SetBearerToken(string authToken);

        /// <summary>
        /// Sends a DELETE request with send credentials.
        /// </summary>
        /// <param name="uri">The API endpoint URL</param>
        /// <returns>HttpResponseMessage to the DELETE request.</returns>
        Task<HttpResponseMessage> DeleteAsync(string uri);
    }
}
