using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace SELLATIX.Apps.Component.PairingIdSync.Services
{
    /// <summary>
    /// A client of the app's HTTP client factory, so requests take the phone's network.
    /// </summary>
    public class HttpClientDecorator : IHttpClient
    {
        private readonly HttpClient _httpClient;

        public HttpClientDecorator(IHttpClientFactory httpClientFactory)
        {
            _httpClient = httpClientFactory.CreateClient();
        }

        public void SetBearerToken(string authToken)
        {
            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", authToken);
        }

        public Task<HttpResponseMessage> PostAsync(string uri, HttpContent content)
        {
            return _httpClient.PostAsync(uri, content);
        }
    }
}
