/*
 * Posts an object as JSON to a path under the active environment's API. It builds the URL from
 * IUrlService's base address, fetches a sign-in token and sets it as the bearer header on the
 * client, then sends the request and reports success as a bool. HTTP request failures are logged
 * and turned into false rather than thrown.
 */
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Component.Contracts;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace SELLATIX.Apps.Component.PairingIdSync.Services
{
    /// <summary>
    /// Sends JSON to the backend API with the sign-in token (provider "adb2c") as bearer.
    /// </summary>
    public class ApiService : IApiService
    {
        private readonly IHttpClient _httpClient;
        private readonly IUrlService _urlService;
        private readonly IAuthenticationService _authenticationService;
        private readonly ILogger<ApiService> _logger;

        public ApiService(IHttpClient httpClient, IUrlService urlService, IAuthenticationService authenticationService, ILogger<ApiService> logger)
        {
            _httpClient = httpClient;
            _urlService = urlService;
            _authenticationService = authenticationService;
            _logger = logger;
        }

        public async Task<bool> PostAsync<T>(string path, T content)
        {
            var url = await _urlService.GetBaseUrl() + path;
            // token?.Token passes null on to SetBearerToken when GetToken returns no token.
            var token = await _authenticationService.GetToken(Config.Adb2cAuthenticationTokenProviderScope, true);
            _httpClient.SetBearerToken(token?.Token);
            try
            {
                var response = await _httpClient.PostAsync(url, new StringContent(JsonConvert.SerializeObject(content), Encoding.UTF8, "application/json"));
                _logger.LogInformation("POST {Url} answered {StatusCode}", url, response.StatusCode);
                // Any status outside 2xx, for example 401 or 500, gives false. Only
                // HttpRequestException is caught below, so other exceptions reach the caller.
                return response.IsSuccessStatusCode;
            }
            catch (HttpRequestException exception)
            {
                _logger.LogError(exception, "POST {Url} failed", url);
                return false;
            }
        }
    }
}
