using System.Net.Http;
using System.Threading.Tasks;

namespace SELLATIX.Apps.Component.PairingIdSync.Services
{
    public interface IHttpClient
    {
        /// <summary>
        /// Sets the bearer token on later requests.
        /// </summary>
        void SetBearerToken(string authToken);

        Task<HttpResponseMessage> PostAsync(string uri, HttpContent content);
    }
}
