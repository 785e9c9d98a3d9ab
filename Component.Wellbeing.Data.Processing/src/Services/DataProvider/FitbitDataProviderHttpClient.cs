/*
 * Adapts one HttpClient to IHttpClient; the factory creates it at construction and the instance
 * keeps it for its lifetime. SetAuthenticationToken sets the client's default Authorization
 * header, so the header applies to every later PostAsync.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Component.Wellbeing.Data.Processing.Services.DataProvider
{
    public class FitbitDataProviderHttpClient : IHttpClient
    {
        private readonly HttpClient _httpClient;

        public FitbitDataProviderHttpClient(IHttpClientFactory httpClientFactory)
        {
            _httpClient = httpClientFactory.CreateClient();
        }

        public Task<HttpResponseMessage> PostAsync(string url, HttpContent httpContent)
        {
            return _httpClient.PostAsync(url, httpContent);
        }

        public void SetAuthenticationToken(string scheme, string token)
        {
            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(scheme, token);
        }
    }
}
