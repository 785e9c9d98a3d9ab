/*
 * Wraps one client from the injected factory behind IHttpClient, so a bearer token set once is
 * sent with every later DELETE from this instance.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Component.ADB2CAuthorization.Service
{
    public class HttpClientDecorator : IHttpClient
    {
        private readonly System.Net.Http.HttpClient _httpClient;

        public HttpClientDecorator(IHttpClientFactory httpClientFactory) {
            _httpClient = httpClientFactory.CreateClient();
        }

        public Task<HttpResponseMessage> DeleteAsync(string uri) {
            return _httpClient.DeleteAsync(uri);
        }

        /// <summary>
        /// Replaces any earlier Authorization header, so call it before DeleteAsync for the token
        /// to apply.
        /// </summary>
        public void SetBearerToken(string authToken) {
            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", authToken);
        }
    }
}
