/*
 * Reads and writes two records per assistant, the original fitting setting and the chatbot backend
 * state, using HTTP GET and POST. Each call asks the adapter for the current environment, gets the
 * matching base URL from DraladexUseCaseApiConfiguration, appends the id as the last path segment
 * and sends a request built by one of the two private helpers. Failures never reach the caller:
 * reads return null on a non-200 status or on any exception, and writes log exceptions without
 * checking the response.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Component.DigitalAssistant.Chat;
using Component.DigitalAssistant.Configuration;
using Component.DigitalAssistant.Facade;
using Component.DigitalAssistant.Utils;
using Newtonsoft.Json;

namespace Component.DigitalAssistant.Services
{
    public class CloudPersistencyService : ICloudPersistencyService
    {
        private readonly HttpClient _httpClient;
        private readonly IDigitalAssistantAdapter _adapter;
        private readonly ILogAdapter _logger;
        /// <summary>
        /// Fetched once in the constructor and sent as the Authorization header on every request,
        /// so a token that changes later is not seen by an existing instance.
        /// </summary>
        private readonly string _securityToken;

        public CloudPersistencyService(HttpClient httpClient, IDigitalAssistantAdapter adapter, ILogAdapter logger)
        {
            _httpClient = httpClient;
            _adapter = adapter;
            _logger = logger;
            _securityToken = DigitalAssistantFacadeTokenService.GetToken();
        }

        public async Task<OriginalFittingSetting> GetOriginalFittingSetting(string digitalAssistantId)
        {
            try
            {
                // The environment is looked up on every call, so changing it between calls sends
                // later requests to another base URL. With base B and id 42 the request goes to
                // B/42.
                var cloudPersistencyUrl = DraladexUseCaseApiConfiguration.GetCloudPersistencyOriginalFittingUrl(await _adapter.GetCurrentEnvironment());
                var url = $"{cloudPersistencyUrl}/{digitalAssistantId}";
                var requestMessage = GetRequestMessage(url);

                var result = await _httpClient.SendAsync(requestMessage);
                // Only 200 counts as success. Any other status, including other 2xx codes, gives
                // null, the same result as a thrown exception.
                if (result.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    return JsonConvert.DeserializeObject<OriginalFittingSetting>(await result.Content.ReadAsStringAsync());
                }

                return null;
            }
            catch (Exception e)
            {
                // Only the exception message is logged; the stack trace is dropped.
                _logger.Error("Could not retrieve OriginalFittingSetting from CloudPersistencyService.", new Dictionary<string, string> { { "exception", e.Message } });
                return null;
            }
        }

        public async Task StoreOriginalFittingSetting(string digitalAssistantId, OriginalFittingSetting originalFittingSetting)
        {
            try
            {
                var cloudPersistencyUrl = DraladexUseCaseApiConfiguration.GetCloudPersistencyOriginalFittingUrl(await _adapter.GetCurrentEnvironment());
                var url = $"{cloudPersistencyUrl}/{digitalAssistantId}";
                var requestMessage = CreatePostRequestMessage(url, originalFittingSetting);

                // The response is not read, so a rejected POST goes unreported. Only exceptions
                // such as a network failure reach the log.
                await _httpClient.SendAsync(requestMessage);
            }
            catch (Exception e)
            {
                _logger.Error("Could not store OriginalFittingSetting to CloudPersistencyService.", new Dictionary<string, string> { { "exception", e.Message } });
            }
        }

        /// <summary>
        /// Returns whatever Json.NET builds without a target type, typically a JObject tree for a
        /// JSON object, which StoreChatbotBackendState can serialize back.
        /// </summary>
        public async Task<object> GetChatbotBackendState(string digitalAssistantGuid)
        {
            try
            {
                var cloudPersistencyUrl = DraladexUseCaseApiConfiguration.GetCloudPersistencyBackendStateUrl(await _adapter.GetCurrentEnvironment());
                var url = $"{cloudPersistencyUrl}/{digitalAssistantGuid}";
                var requestMessage = GetRequestMessage(url);
                var result = await _httpClient.SendAsync(requestMessage);

                if (result.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    return JsonConvert.DeserializeObject(await result.Content.ReadAsStringAsync());
                }
                return null;
            }
            catch (Exception e)
            {
                _logger.Error("Could not retrieve ChatbotBackendState from CloudPersistencyService.", new Dictionary<string, string> { { "exception", e.Message } });
                return null;
            }
        }

        public async Task StoreChatbotBackendState(string digitalAssistantGuid, object backendState)
        {
            try
            {
                var cloudPersistencyUrl = DraladexUseCaseApiConfiguration.GetCloudPersistencyBackendStateUrl(await _adapter.GetCurrentEnvironment());
                var url = $"{cloudPersistencyUrl}/{digitalAssistantGuid}";
                // A null backendState is serialized as the JSON text null and is still posted.
                var requestMessage = CreatePostRequestMessage(url, backendState);
                await _httpClient.SendAsync(requestMessage);
            }
            catch (Exception e)
            {
                _logger.Error("Could not store ChatbotBackendState to CloudPersistencyService.", new Dictionary<string, string> { { "exception", e.Message } });
            }
        }

        /// <summary>
        /// The collection initializer calls Headers.Add, which validates the value and can throw
        /// FormatException. Requests are built inside the callers' try blocks, so such a failure is
        /// logged like any other.
        /// </summary>
        private HttpRequestMessage CreatePostRequestMessage(string endpoint, object content)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, endpoint)
            {
                Headers = { { "Authorization", _securityToken } },
                Content = new StringContent(JsonConvert.SerializeObject(content), Encoding.UTF8, "application/json")
            };
            
            return request;
        }

        private HttpRequestMessage GetRequestMessage(string endpoint)
        {
            return new HttpRequestMessage(HttpMethod.Get, endpoint) { Headers = { { "Authorization", _securityToken } } };
        }
    }
}
