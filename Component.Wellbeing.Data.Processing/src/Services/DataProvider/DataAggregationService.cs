/*
 * Builds one upload message of 30-minute activity windows covering the span from a stored start
 * point to an end time. AggregateFitbitPackages takes the end as given, or the current UTC time
 * when none is given, and gets the start from GetFromDateTime. It returns null unless
 * ShouldAggregateData sees a known start more than 30 minutes back; otherwise it fills identity
 * and serial-number fields from configuration. CreateActivityData loads the stored packages once,
 * reads the step-count and feature flags once, and passes each window to
 * ActivityTrackingCalculator. After a successful upload the upload service stores the last window
 * end, so the next run resumes there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Component.Core.Logging;
using Component.Contracts;
using Component.Contracts.Models;
using Component.Wellbeing.Data.Processing.Models;
using Component.Wellbeing.Contracts.Services;
using Microsoft.Extensions.Logging;

namespace Component.Wellbeing.Data.Processing.Services.DataProvider
{
    public class DataAggregationService : IDataAggregationService
    {
        private readonly IFitbitPackageRepository _fitbitPackageRepository;
        private readonly IConfigurationService _configurationService;
        private readonly ILogger<DataAggregationService> _logger;
        private readonly IHearingSystemFeatureService _hearingSystemFeatureService;
        private readonly IHearingSystemFacade _hearingSystemFacade;
        private readonly IDateTimeProvider _dateTimeProvider;
        private readonly IDateTimeConverter _dateTimeConverter;
        /// <summary>
        /// Configuration section that holds the left and right serial numbers read below.
        /// </summary>
        private const string HiServiceName = "DataProviderHiSerialNumber";
        private const string ConfigNameSerialNumberRight = "SerialNumberRight";
        private const string ConfigNameSerialNumberLeft = "SerialNumberLeft";
        /// <summary>
        /// Window length in minutes; it is both the minimum gap required to aggregate and the step
        /// between window starts.
        /// </summary>
        private const int Duration = 30;

        public DataAggregationService(IFitbitPackageRepository fitbitPackageRepository,
                                        IConfigurationService configurationService,
                                        ILogger<DataAggregationService> logger,
                                        IHearingSystemFeatureService hearingSystemFeatureService,
                                        IHearingSystemFacade hearingSystemFacade,
                                        IDateTimeProvider dateTimeProvider,
                                        IDateTimeConverter dateTimeConverter)
        {
            _fitbitPackageRepository = fitbitPackageRepository;
            _configurationService = configurationService;
            _logger = logger;
            _dateTimeProvider = dateTimeProvider;
            _dateTimeConverter = dateTimeConverter;
            _hearingSystemFeatureService = hearingSystemFeatureService;
            _hearingSystemFacade = hearingSystemFacade;
        }

        /// <summary>
        /// Aggregates the fitbit data in batches of 30 minutes
        /// </summary>
        /// <param name="endDateTimeUtc">End date to aggregate for</param>
        /// <returns>ActivityTrackingData</returns>
        public async Task<ActivityTrackingData> AggregateFitbitPackages(DateTime endDateTimeUtc = default)
        {
            _logger.LogInformation("AggregateFitbitPackages started");

            // end time defaults to current time
            DateTime currentDateTime = endDateTimeUtc == default ? _dateTimeProvider.UtcNow : endDateTimeUtc;

            // Start time defaults to last record fetch date time if not set pick configured Date time
            DateTime fromDateTime = await GetFromDateTime();

            if (!ShouldAggregateData(fromDateTime, currentDateTime))
            {
                _logger.LogInformation("ShouldAggregateData is false, hence AggregatedFitbitPackages is null");
                return null;
            }

            // A new MessageId is generated on every call; the user id, email and both serial
            // numbers come from configuration, read one after another.
            var activityTrackingData = new ActivityTrackingData()
            {
                MessageId = Guid.NewGuid(),
                AppRegistrationEmail = await _configurationService.GetConfiguration<string>(ConsumedConfigurationKeys.ClaimEmailId),
                SydaNexUserId = await _configurationService.GetConfiguration<string>(ConsumedConfigurationKeys.ClaimUserId),
                SerialNumberLeft = await _configurationService.GetConfiguration<string>(new ConfigurationKey<string>(HiServiceName, ConfigNameSerialNumberLeft)),
                SerialNumberRight = await _configurationService.GetConfiguration<string>(new ConfigurationKey<string>(HiServiceName, ConfigNameSerialNumberRight))
            };

            await CreateActivityData(fromDateTime, currentDateTime, activityTrackingData);

            // Reaching here, the gap exceeds 30 minutes, so the loop in CreateActivityData ran at
            // least once and TrackingData holds at least one window.
            _logger.LogInformation($"Aggregated data complete, total count {activityTrackingData.TrackingData.Count()}");

            return activityTrackingData;
        }

        private async Task CreateActivityData(DateTime fromDateTime, DateTime currentTime, ActivityTrackingData activityTrackingData)
        {
            _logger.LogInformation("CreateActivityData started");

            // Packages are fetched once, from the start converted to local time, and reused for
            // every window.
            var localFromDateTime = _dateTimeConverter.ConvertTimeFromUtc(fromDateTime, TimeZoneInfo.Local);

            var packages = await _fitbitPackageRepository.GetAll(TimeZoneInfo.Local, localFromDateTime);

            var activityData = new List<ActivityData>();

            // Both flags are read once per aggregation rather than once per window.
            var isStepCountSupported = await IsStepCountSupported();
            var ovdEnabled = await IsOvdEnabled();

            // Windows are emitted while more than 30 minutes remain after the start, so no window
            // ends exactly at the end time: from 10:00 to 11:15 UTC gives windows at 10:00 and
            // 10:30 (gaps 75 and 45) and stops at 11:00 (gap 15); from 10:00 to 11:00 gives only
            // 10:00, since the gap at 10:30 is exactly 30.
            while (fromDateTime < currentTime && (currentTime - fromDateTime).TotalMinutes > Duration)
            {
                //periodStart and periodEnd stamps are expected in local time per API spec
                var localTime = _dateTimeConverter.ConvertTimeFromUtc(fromDateTime, TimeZoneInfo.Local);
                var localTimeEnd = localTime.AddMinutes(Duration);

                // Each window gets its own list built from the same package set; its end is the
                // local start plus 30 minutes.
                activityData.Add(ActivityTrackingCalculator.CalculateActivityTrackingData(localTime,
                                                                                        localTimeEnd,
                                                                                        packages.ToList(),
                                                                                        _dateTimeProvider,
                                                                                        isStepCountSupported,
                                                                                        ovdEnabled));

                // The UTC start is advanced, not the local one, so the loop condition compares
                // values on the same clock as currentTime.
                fromDateTime = fromDateTime.AddMinutes(Duration);
            }

            activityTrackingData.TrackingData = activityData;

            _logger.LogInformation("CreateActivityData complete");
        }

        private async Task<bool> IsOvdEnabled()
        {
            var ovdFeature = await _hearingSystemFeatureService.GetHearingSystemFeature(Configs.OvdTrainingHearingSystemFeature);
            // Only the Available status counts; any other status is treated as disabled.
            return ovdFeature.Status == FeatureStatus.Available;
        }

        private async Task<DateTime> GetFromDateTime()
        {
            var lastRecordDateTime = await _configurationService.GetConfiguration<DateTime>(ConfigurationKeys.LastRecordFetchDateTime);
            // A stored last-fetch time wins; the upload service saves it in UTC after each
            // successful send. Otherwise the sign-in date is the fallback.
            if (lastRecordDateTime.Equals(DateTime.MinValue))
            {
                //pick udf configured Date
                DateTime configuredDate = await _configurationService.GetConfiguration<DateTime>(ConsumedConfigurationKeys.Adb2CUserSignedInDate);
                // A sign-in date still at MinValue falls through to the MinValue return;
                // ToUniversalTime shifts a Local or Unspecified value by the phone's offset and
                // leaves a Utc value unchanged.
                if (!(configuredDate.Equals(DateTime.MinValue)))
                {
                    // The sign-in part stores the phone's local time; the start point is UTC.
                    return configuredDate.ToUniversalTime();
                }
            }
            else
            {
                return lastRecordDateTime;
            }

            // MinValue means no start is known; ShouldAggregateData then returns false and the
            // aggregation yields null.
            return DateTime.MinValue;
        }

        private bool ShouldAggregateData(DateTime fromDateTime, DateTime currentDateTime)
        {
            if (!(fromDateTime.Equals(DateTime.MinValue)))
            {
                // The gap must be strictly greater than 30 minutes: from 10:00, an end at 10:31
                // aggregates, but an end at 10:30 does not.
                if ((currentDateTime - fromDateTime).TotalMinutes > Duration)
                {
                    return true;
                }
            }
            return false;
        }

        private async Task<bool> IsStepCountSupported()
        {
            var isStepCounterSupported = await _configurationService.GetConfiguration<bool?>(ConfigurationKeys.IsStepCountSupported);
            // The answer is cached in configuration: the first call asks the hearing system facade
            // and stores the result, and later calls read the stored value without calling the
            // facade.
            if (isStepCounterSupported.HasValue)
            {
                return isStepCounterSupported.Value;
            }
            else
            {
                isStepCounterSupported = await _hearingSystemFacade.IsStepCounterSupported();
                await _configurationService.SetConfiguration(ConfigurationKeys.IsStepCountSupported, isStepCounterSupported);

                return isStepCounterSupported.Value;
            }
        }
    }
}
