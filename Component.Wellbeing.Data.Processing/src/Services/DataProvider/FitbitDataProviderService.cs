/*
 * Uploads aggregated activity windows to the backend whenever the package repository reports newly
 * saved packages. StartProvidingData attaches NewFitbitPackageReceived to the repository event.
 * That handler skips users without a stored user id, asks the aggregation service for windows up
 * to now, and posts them through SendActivityTrackingData. On success it stores the latest window
 * end in UTC as the next start point. SendActivityTrackingData gets a token, serializes the
 * message to JSON, posts it to the environment's URL and then records a data-tracking event.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Component.Contracts;
using Component.Contracts.Models;
using Component.Wellbeing.Data.Processing.Models;
using Microsoft.Extensions.Logging;
using static Component.Wellbeing.Data.Processing.Configs;

namespace Component.Wellbeing.Data.Processing.Services.DataProvider
{
    public class FitbitDataProviderService : IFitbitDataProviderService
    {
        private readonly IFitbitPackageRepository _fitbitPackageRepository;
        private readonly IDataAggregationService _dataAggregationService;
        private readonly IConfigurationService _configurationService;
        private readonly IHttpClient _httpClient;
        private readonly ILogger<FitbitDataProviderService> _logger;
        private readonly IAuthenticationService _authenticationService;
        private readonly IDataTrackingService _dataTrackingService;
        private readonly IDateTimeConverter _dateTimeConverter;

        public FitbitDataProviderService(IFitbitPackageRepository fitbitPackageRepository,
                                    IDataAggregationService dataAggregationService,
                                    IConfigurationService configurationService,
                                    IHttpClient httpClient,
                                    ILogger<FitbitDataProviderService> logger,
                                    IAuthenticationService authenticationService,
                                    IDataTrackingService dataTrackingService,
                                    IDateTimeConverter dateTimeConverter)
        {
            _fitbitPackageRepository = fitbitPackageRepository;
            _dataAggregationService = dataAggregationService;
            _configurationService = configurationService;
            _httpClient = httpClient;
            _logger = logger;
            _authenticationService = authenticationService;
            _dataTrackingService = dataTrackingService;
            _dateTimeConverter = dateTimeConverter;
        }

        /// <summary>
        /// Subscribes to the NewFitbitPackageReceived event from fitbit package repository
        /// </summary>
        public void StartProvidingData()
        {
            // Each call adds another handler, so calling this twice would handle every save twice;
            // the async lambda runs as async void, and NewFitbitPackageReceived catches its own
            // exceptions so none reach the event raiser.
            _fitbitPackageRepository.NewFitbitPackageReceived += async (s, e) => await NewFitbitPackageReceived();
        }

        private async Task NewFitbitPackageReceived()
        {
            try
            {
                // before uploading data we should check that the user has registered 
                var sydaNexUserId = await _configurationService.GetConfiguration<string>(ConsumedConfigurationKeys.ClaimUserId);
                // Without a stored user id nothing is aggregated or sent, and the start point
                // stays as it is.
                if (string.IsNullOrEmpty(sydaNexUserId))
                {
                    return;
                }

                // MinValue equals default(DateTime), so the aggregation service uses the current
                // UTC time as the end.
                var endDateTimeUtc = DateTime.MinValue; // Date time will be set by aggregate method
                var fitbitPackages = await _dataAggregationService.AggregateFitbitPackages(endDateTimeUtc);

                // Null means no start point is known or 30 minutes or less have passed since it;
                // nothing is sent.
                if (fitbitPackages == null)
                {
                    return;
                }

                // The start point only moves after a successful send, so after a failed upload the
                // next save event aggregates again from the same start; any exception is logged
                // below and also leaves it unchanged.
                if (await SendActivityTrackingData(fitbitPackages))
                {
                    // Last record date time is stored in UTC
                    var lastRecordEndTimestamp = fitbitPackages.TrackingData.OrderByDescending(x => x.PeriodEnd).FirstOrDefault()?.PeriodEnd;
                    // Null only when TrackingData is empty; the stored start point is then left as
                    // it is.
                    if (lastRecordEndTimestamp == null)
                    {
                        _logger.LogWarning($"While handling new Fitbit package received tracking data was empty");
                        return;
                    }

                    // PeriodEnd is in local time, so it is converted back to UTC before storage: a
                    // last window ending 11:00 local at UTC+2 is stored as 09:00 UTC, where the
                    // next aggregation starts.
                    var lastRecordDateTimeUtc = _dateTimeConverter.ConvertTimeToUtc((DateTime)lastRecordEndTimestamp, TimeZoneInfo.Local);
                    await _configurationService.SetConfiguration(ConfigurationKeys.LastRecordFetchDateTime, lastRecordDateTimeUtc);
                    _logger.LogInformation($"lastRecordDateTime is updated to {lastRecordDateTimeUtc}");
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, $"Exception occurred while handling new Fitbit package received event.");
            }
        }

        /// <summary>
        /// sends attached activity tracking data to the backend.
        /// </summary>
        /// <param name="activityTrackingData">activityTrackingData</param>
        /// <returns>bool</returns>
        public async Task<bool> SendActivityTrackingData(ActivityTrackingData activityTrackingData)
        {
            _logger.LogInformation("Sending activityTrackingData");
            try
            {
                var authenticationToken = await _authenticationService.GetToken(Adb2cAuthenticationTokenProviderScope, true);
                // A missing token result or an empty token string returns false before any request
                // is made.
                if (string.IsNullOrEmpty(authenticationToken?.Token))
                {
                    _logger.LogInformation($"Authentication token using provider of the scope {Adb2cAuthenticationTokenProviderScope} is null or empty, hence not sending anyl data to API");
                    return false;
                }

                // The header is set on the shared client on every send, replacing any token a
                // previous send left there.
                _httpClient.SetAuthenticationToken(authenticationToken.AuthType, authenticationToken.Token);

                // StringEnumConverter writes SocialActivityData values by name, and Json.NET's
                // ShouldSerialize convention on ActivityData leaves out StepCounter and
                // SocialActivity when they have no value.
                string jsonBody = Newtonsoft.Json.JsonConvert.SerializeObject(activityTrackingData, new StringEnumConverter());
                var httpContent = new StringContent(jsonBody);

                httpContent.Headers.ContentType = new MediaTypeHeaderValue("application/Json");

                var baseUrl = await GetBaseUrl();
                var uri = $"https://{baseUrl}{FitbitDataEndPoint}";

                HttpResponseMessage response = await _httpClient.PostAsync(uri, httpContent);
                // A non-success status throws HttpRequestException, which the catch below turns
                // into false, so no tracking event is recorded.
                response.EnsureSuccessStatusCode();

                _logger.LogInformation("ActivityTrackingData sent successfully");

                // The tracking event is recorded only after a successful post; if recording
                // throws, the general catch returns false even though the data was already posted.
                var dataTrackingEvent = new DataTrackingEvent(DataTrackingEventWellbeingData);
                dataTrackingEvent.Add(DataTrackingFieldWellbeingTrackingData, activityTrackingData.TrackingData);
                await _dataTrackingService.TrackEvent(dataTrackingEvent);

                return true;
            }
            catch (HttpRequestException e)
            {
                _logger.LogError(e, $"HttpRequestException occurred while sending activity tracking data");
                return false;
            }
            catch (Exception e)
            {
                _logger.LogError(e, $"exception occurred while sending activity tracking data");
                return false;
            }
        }

        private async Task<string> GetBaseUrl()
        {
            var environment = await _configurationService.GetConfiguration<string>(ConsumedConfigurationKeys.BackendEnvironment);
            if (!string.IsNullOrEmpty(environment))
            {
                // Only the exact, case-sensitive string "Staging" selects staging; null, empty or
                // any other value uses production. Both base URLs end with a slash, so the
                // endpoint path is appended directly.
                if (environment.Equals(BackendEnvironment.Staging.ToString())) return StagingBaseUrl;
            }

            return ProdBaseUrl;
        }
    }
}
