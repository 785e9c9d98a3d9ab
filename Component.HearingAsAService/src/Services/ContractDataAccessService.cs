/*
 * Talks to the contract backend over HTTP: it fetches a hearing system's contract by serial number
 * and posts usage hours. Each call resolves the base address from the configured environment,
 * takes an authorization header value from the authentication helper, and builds a fresh client
 * from the factory. A successful fetch stores the time of the last successful call in
 * configuration. A failed fetch adds a backend-not-reachable error entry and returns null, while a
 * failed push is only logged. When mock data is enabled, the fetch skips the network and the
 * serial-number check entirely.
 */
namespace Component.HearingAsAService.Services
{
    using System;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Text;
    using System.Threading.Tasks;
    using Component.Contracts;
    using Component.Contracts.Models;
    using Component.HearingAsAService.Models;
    using Component.HearingAsAService.Utils;
    using Microsoft.Extensions.Logging;
    using Newtonsoft.Json;

    public class ContractDataAccessService : IContractDataAccessService
    {
        /// <summary>
        /// Relative paths resolved against the environment base address; the device path gets the
        /// serial number appended as its final segment.
        /// </summary>
        private const string GetDeviceContractUri = "api/hearing-system-contracts/device";
        private const string PushUsageHoursUri = "api/hearing-system-contracts/usage";
        private readonly AuthenticationHelper _authenticationHelper;
        private readonly IConfigurationService _configurationService;
        private readonly IDateTimeHelper _dateTimeHelper;
        private readonly IErrorMessageService _errorMessageService;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly ILogger<ContractDataAccessService> _logger;

        public ContractDataAccessService(
            IHttpClientFactory httpClientFactory,
            IConfigurationService configurationService,
            AuthenticationHelper authenticationHelper,
            IErrorMessageService errorMessageService,
            ILogger<ContractDataAccessService> logger,
            IDateTimeHelper dateTimeHelper)
        {
            this._httpClientFactory = httpClientFactory;
            this._configurationService = configurationService;
            this._authenticationHelper = authenticationHelper;
            this._errorMessageService = errorMessageService;
            this._logger = logger;
            this._dateTimeHelper = dateTimeHelper;
        }

        public async Task<HearingSystemContract> GetHearingSystemContracts(string serialNumber)
        {
            // Mock mode is checked before the serial-number guard, so even a null or empty serial
            // returns the mock contract and stamps a successful call time.
            var isMockDataEnabled = await this._configurationService.GetConfiguration<bool>(ConfigurationKeys.IsMockDataEnabled);
            if (isMockDataEnabled)
            {
                await this._configurationService.SetConfiguration<DateTime>(
                    ConfigurationKeys.SuccessfulAPICallDateTime,
                    this._dateTimeHelper.Now());
                return HearingSystemContractMock.GetHearingSystemContractMock(serialNumber);
            }

            // Without a serial there is nothing to request, so null is returned with no error
            // entry; ContractInfoService treats a null result as the signal to try the slave
            // serial.
            if (string.IsNullOrEmpty(serialNumber))
            {
                return null;
            }

            var baseAddress = await this.GetRtAppApiBaseUrl();
            var basicAuthToken = await this._authenticationHelper.GetBasicAuthToken();
            // Disposing a factory-created client is the intended pattern, since the factory owns
            // and reuses the underlying handlers.
            using (var client = this._httpClientFactory.CreateClient())
            {
                client.BaseAddress = new Uri(baseAddress);
                try
                {
                    // AuthenticationHeaderValue.Parse throws on a malformed token string; that
                    // happens inside the try, so it is reported the same way as an unreachable
                    // backend.
                    var request = new HttpRequestMessage(HttpMethod.Get, $"{GetDeviceContractUri}/{serialNumber}")
                    {
                        Headers = { Authorization = AuthenticationHeaderValue.Parse(basicAuthToken) },
                    };
                    var response = await client.SendAsync(request);
                    // Only a success status records the call time and deserializes. Any other
                    // status, for example 401 or 404, adds the error entry and falls through to
                    // null.
                    if (response.IsSuccessStatusCode)
                    {
                        var responseContent = await response.Content.ReadAsStringAsync();
                        await this._configurationService.SetConfiguration<DateTime>(
                            ConfigurationKeys.SuccessfulAPICallDateTime,
                            this._dateTimeHelper.Now());
                        // JsonConvert returns null for an empty or literal null body, which
                        // callers handle the same as a failed call.
                        return JsonConvert.DeserializeObject<HearingSystemContract>(responseContent);
                    }

                    this._errorMessageService.AddErrorMessage(ErrorDefinition.BackendNotReachable);
                }
                catch (Exception ex)
                {
                    this._errorMessageService.AddErrorMessage(ErrorDefinition.BackendNotReachable);
                    this._logger.LogError($"Get Haas contract failed {ex.Message}");
                }
            }

            return null;
        }

        /// <summary>
        /// Errors are only logged: no error entry is added and nothing is returned, so the caller
        /// cannot tell whether the push arrived.
        /// </summary>
        public async Task PushUsageHours(HearingSystemContractWithUsageHour hearingSystemContractWithUsageHour)
        {
            var baseAddress = await this.GetRtAppApiBaseUrl();
            var basicAuthToken = await this._authenticationHelper.GetBasicAuthToken();
            using (var client = this._httpClientFactory.CreateClient())
            {
                client.BaseAddress = new Uri(baseAddress);
                try
                {
                    // The contract fields together with the device-reported hours are sent as a
                    // UTF-8 JSON body to the fixed usage path.
                    var request = new HttpRequestMessage(HttpMethod.Post, PushUsageHoursUri)
                    {
                        Headers = { Authorization = AuthenticationHeaderValue.Parse(basicAuthToken) },
                        Content = new StringContent(
                            JsonConvert.SerializeObject(hearingSystemContractWithUsageHour),
                            Encoding.UTF8,
                            "application/json"),
                    };
                    var response = await client.SendAsync(request);
                    if (!response.IsSuccessStatusCode)
                    {
                        var errorMessage = string.Empty;
                        if (response.Content != null)
                        {
                            // The response body, when there is one, is logged as the failure
                            // reason; without content the logged reason is empty.
                            errorMessage = await response.Content?.ReadAsStringAsync();
                        }

                        this._logger.LogError($"Push Haas contract failed {errorMessage}");
                    }
                }
                catch (Exception ex)
                {
                    this._logger.LogError($"Push Haas contract failed {ex.Message}");
                }
            }
        }

        /// <summary>
        /// Maps the configured environment to its base address; any value other than the three
        /// listed environments yields an empty string.
        /// </summary>
        private async Task<string> GetRtAppApiBaseUrl()
        {
            var environment = await this._configurationService.GetConfiguration<Component.Contracts.Models.Environment>(GlobalConfigurationKeys.Environment);

            switch (environment)
            {
                case Contracts.Models.Environment.Dev:
                    return "https://rtapp-api.cloudapi-dev.vendor.example";

                case Contracts.Models.Environment.Stage:
                    return "https://rtapp-api.cloudapi-staging.vendor.example";

                case Contracts.Models.Environment.Prod:
                    return "https://rtapp-api.cloudapi.vendor.example";

                default:
                    return string.Empty;
            }
        }
    }
}
