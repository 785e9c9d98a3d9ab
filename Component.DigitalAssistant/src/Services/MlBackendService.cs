/*
 * Sends an ML solution request and returns the deserialized MlResponse, or null when anything
 * fails. For each call it resolves the URL from the current environment and chooses an
 * authentication scope from the TeleCare setting. It then fetches a token and overwrites the
 * request's consent flag from configuration. Last, it logs the context and posts the request as
 * JSON with an Authorization header.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Contracts.Models;
using Component.DigitalAssistant.Configuration;
using Component.DigitalAssistant.Facade;
using Component.DigitalAssistant.Models;
using Component.DigitalAssistant.Utils;
using Newtonsoft.Json;

namespace Component.DigitalAssistant.Services
{
    public class MlBackendService
    {
        /// <summary>
        /// Injected and used for every call; this class never disposes it.
        /// </summary>
        private readonly HttpClient _httpClient;
        private readonly IDigitalAssistantAdapter _adapter;
        private readonly IAuthenticationService _authenticationService;
        private readonly ILogAdapter _logger;

        public MlBackendService(HttpClient httpClient, IDigitalAssistantAdapter adapter,
                                IAuthenticationService authenticationService, ILogAdapter logger)
        {
            _httpClient = httpClient;
            _adapter = adapter;
            _authenticationService = authenticationService;
            _logger = logger;
        }

        public virtual async Task<MlResponse> GetSolutionAsync(MlRequest mlRequest)
        {
            try
            {
                var url = DraladexUseCaseApiConfiguration.GetMlSolutionUrl(await _adapter.GetCurrentEnvironment());
                bool isConnectToTeleCareEnabled = await _adapter.GetConfiguration<bool>(ConfigurationKeys.ConnectWithTeleCare.Id);
                // With the TeleCare setting on, the token is requested for
                // TeleCareAudiologistMobile; with it off, for AudiologistMobile.
                var authenticationScope = isConnectToTeleCareEnabled ? AuthenticationScope.TeleCareAudiologistMobile : AuthenticationScope.AudiologistMobile;
                var authenticationToken = await _authenticationService.GetToken(authenticationScope.ToString(), false);
                // Header value is the auth type, one space, then the token text.
                var token = authenticationToken.AuthType + " " + authenticationToken.Token;

                // Mutates the caller's request object before serialization, replacing any consent
                // value the caller set with the configured one.
                await UpdateUserConsentFromConfig(mlRequest);

                _logger.Message("[DA] ml-solution request context", new Dictionary<string, string> {
                    { "ApiUrl", url.ToString() },
                    { "IsConnectToTeleCareEnabled", isConnectToTeleCareEnabled.ToString() },
                    { "AuthenticationScope", authenticationScope.ToString() }
                });

                var request = new HttpRequestMessage(HttpMethod.Post, url)
                {
                    Content = new StringContent(JsonConvert.SerializeObject(mlRequest), Encoding.UTF8, "application/json")
                };

                request.Headers.Add("Authorization", token);

                var response = await _httpClient.SendAsync(request);

                // Non-success statuses return null without reading the body, the same result
                // callers get from an exception.
                if (!response.IsSuccessStatusCode)
                {
                    _logger.Error("ML Backend call failed on backend", null);
                    return null;
                }

                var valueString = await response.Content.ReadAsStringAsync();
                var value = JsonConvert.DeserializeObject<MlResponse>(valueString);

                return value;
            }
            catch (Exception e)
            {
                // Any failure, whether from config, token, network or JSON, is logged with its
                // message only and turned into null.
                _logger.Error("ML Backend call failed with client exception", new Dictionary<string, string> { { "exception", e.Message } });
                return null;
            }
        }
       
        private async Task UpdateUserConsentFromConfig(MlRequest mlRequest)
        {
            mlRequest.UserIsConsentingToShareData =
                await _adapter.GetConfiguration<bool>(
                    ConfigurationKeys.ShareDataWithHcpConsentGivenConfigurationKey);
        }
    }
}
