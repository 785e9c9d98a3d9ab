/*
 * Wraps one factory-made HttpClient behind IHttpClient; a token set with SetBearerToken is sent on
 * each later DeleteAsync call.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace SELLATIX.Apps.Component.ADB2CAuthorization.Service
{
    public class HttpClientDecorator : IHttpClient
    {
        private readonly HttpClient _httpClient;

        public HttpClientDecorator(IHttpClientFactory httpClientFactory)
        {
            // Created once per decorator, so headers persist across its calls.
            _httpClient = httpClientFactory.CreateClient();
        }

        public Task<HttpResponseMessage> DeleteAsync(string uri)
        {
            return _httpClient.DeleteAsync(uri);
        }

        public void SetBearerToken(string authToken)
        {
            // Replaces any earlier Authorization header.
            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", authToken);
        }
    }
}
