/*
 * When a hearing-aid connection reaches Connected, an ordered chain of checks runs against
 * branding metadata and the device: requirements present, every side connected, brand, platform,
 * motion sensor, then firmware. The chain stops at the first check that did not complete or did
 * not pass. A completed verdict is compared with the stored wellbeing-active flag, and only a
 * difference saves the new value and raises IsActiveChanged. A check that throws, or finds no
 * connected system, yields a not-completed status and leaves the stored flag alone. A check that
 * ran and said no turns the flag off. IsActive only reads the stored flag and never runs the
 * checks.
 */
using Component.Branding.Services;
using Component.Contracts;
using Component.Contracts.Models;
using Component.Core.Logging;
using Component.HearingAidConnection.Abstractions;
using Component.Wellbeing.Abstractions.Interfaces;
using Component.Wellbeing.Abstractions.Models;
using Component.Wellbeing.Contracts;
using Component.Wellbeing.Forms.Models;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RENBEVIA.Foundation.Bluetooth.Abstractions;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
using RENBEVIA.Foundation.Bluetooth.Wellbeing.Abstractions;
using RENBEVIA.Foundation.Shared.Abstractions.Models;

namespace Component.Wellbeing.Forms.Services
{
    public class WellbeingComponentStateHandler : IWellbeingComponentStateHandler
    {
        private readonly IBrandingService _brandingService;
        private readonly IConfigurationService _configurationService;
        private readonly IBleHearingSystemProvider _hearingSystemProvider;
        private readonly ILogger<WellbeingComponentStateHandler> _logger;
        /// <summary>
        /// Persisted flag that IsActive reads; it is written only when a completed evaluation
        /// disagrees with it.
        /// </summary>
        private readonly ConfigurationKey<bool> _isWellbeingActiveKey = ConfigurationKeys.IsWellbeingActive;
        /// <summary>
        /// Branding metadata entry holding the requirements; when it is absent the first check
        /// gives a negative verdict, which switches the flag off.
        /// </summary>
        private const string WellbeingConfigurationKey = "WellbeingFeatureRequirements";

        /// <summary>
        /// Read through the provider on every access rather than cached, so each check sees the
        /// provider's current system; null when the provider is null.
        /// </summary>
        private IHearingSystem HearingSystem => _hearingSystemProvider?.BleHearingSystem;

        /// <summary>
        /// Raised only after the new value has already been saved, so handlers that call IsActive
        /// see the new state.
        /// </summary>
        public event EventHandler<IsActiveChangedEventArgs> IsActiveChanged;

        public WellbeingComponentStateHandler(
            IConfigurationService configurationService,
            IBleHearingSystemProvider hearingSystemProvider,
            ILogger<WellbeingComponentStateHandler> logger,
            IBrandingService brandingService,
            IConnectionStateProvider connectionStateProvider)
        {
            _configurationService = configurationService;
            _hearingSystemProvider = hearingSystemProvider;
            _logger = logger;
            _brandingService = brandingService;

            // Without a provider nothing subscribes, so evaluation never runs and the stored flag
            // keeps whatever value it already had.
            if (connectionStateProvider != null)
            {
                connectionStateProvider.ConnectionStateChanged += OnConnectionStateChanged;
            }
        }

        public async Task<bool> IsActive()
        {
            return await _configurationService.GetConfiguration(_isWellbeingActiveKey);
        }

        /// <summary>
        /// Every transition to Connected re-runs the whole chain, and any other state is ignored.
        /// The event raiser does not await this handler.
        /// </summary>
        private async void OnConnectionStateChanged(object sender, HearingAidConnection.Abstractions.ConnectionStateEventArgs e)
        {
            if (e.ConnectionState != HearingAidConnection.Abstractions.ConnectionState.Connected)
            {
                return;
            }

            var evaluationStatus = await EvaluateFeatureStatus();

            // Only a chain that reached a verdict touches the flag. A not-completed status, from
            // an exception or a missing connection, keeps the previous value.
            if (evaluationStatus.IsEvaluationSuccessful)
            {
                await CheckActiveStateAndInvokeChangedEvent(evaluationStatus.EvaluationResult);
            }
        }

        /// <summary>
        /// Returns null when the metadata entry is missing; the first check in the chain turns that
        /// null into a negative verdict.
        /// </summary>
        private async Task<WellbeingFeatureRequirements> GetWellbeingConfiguration()
        {
            (bool success, WellbeingFeatureRequirements wellbeingFeatureRequirements) = await _brandingService.GetMetaDataIfExists<WellbeingFeatureRequirements>(WellbeingConfigurationKey);
            return success ? wellbeingFeatureRequirements : null;
        }

        private async Task<EvaluationStatus> EvaluateFeatureStatus()
        {
            var _wellbeingFeatureRequirements = await GetWellbeingConfiguration();

            // The order matters. The configuration check must come first because the brand,
            // platform, motion and firmware checks dereference the requirements without a null
            // check. The connection check comes before every device read.
            var evaluationMethods = new List<Func<WellbeingFeatureRequirements, Task<EvaluationStatus>>>
            {
                EvaluatePreconditionsFromConfiguration,
                _ => EvaluateBluetoothConnected(),
                EvaluateWellbeingSupportedForCurrentBrand,
                EvaluateMinimumPlatformPrecondition,
                EvaluateMotionSensorPrecondition,
                EvaluateFirmwareVersionPrecondition
            };

            foreach (var evaluateMethod in evaluationMethods)
            {
                var evaluationStatus = await evaluateMethod(_wellbeingFeatureRequirements);

                // Stops at the first status that is not both completed and true. For example, if
                // the brand check returns completed-but-false, the platform, motion and firmware
                // checks never run, and that negative status is returned.
                if (!ShouldEvaluateNextCondition(evaluationStatus))
                {
                    return evaluationStatus;
                }
            }

            // Reached only when all six checks completed and passed.
            return EvaluatedPositiveEvaluationStatus;
        }

        private Task<EvaluationStatus> EvaluateBluetoothConnected()
        {

            // A missing or partly connected system is reported as not completed rather than
            // negative, so losing the connection never switches the flag off.
            if (HearingSystem == null || !IsHearingSystemBluetoothConnected(HearingSystem))
            {
                _logger.LogInformation("No connected hearing aids found.");
                return Task.FromResult(FailedEvaluationResult);
            }

            return Task.FromResult(EvaluatedPositiveEvaluationStatus);
        }

        /// <summary>
        /// True only when every side reports Connected. A system with no sides counts as connected,
        /// because All on an empty sequence is true.
        /// </summary>
        private static bool IsHearingSystemBluetoothConnected(IHearingSystem hearingSystem)
        {
            return hearingSystem.Sides.All(side =>
                hearingSystem.DeviceState().GetConnectionStatus(side) == ConnectionStatus.Connected);
        }

        private Task<EvaluationStatus> EvaluatePreconditionsFromConfiguration(WellbeingFeatureRequirements wellbeingFeatureRequirements)
        {
            // Missing requirements give a completed negative verdict, which turns the flag off
            // rather than leaving it alone.
            if (wellbeingFeatureRequirements == null)
            {
                _logger.LogInformation("No Wellbeing requirements found.");
                return Task.FromResult(EvaluatedNegativeEvaluationResult);
            }

            return Task.FromResult(EvaluatedPositiveEvaluationStatus);
        }

        /// <summary>
        /// Both the failed and the negative statuses end the chain; only completed-and-true
        /// continues to the next check.
        /// </summary>
        private static bool ShouldEvaluateNextCondition(EvaluationStatus evaluationStatus)
        {
            return evaluationStatus.IsEvaluationSuccessful && evaluationStatus.EvaluationResult;
        }

        private async Task<EvaluationStatus> EvaluateWellbeingSupportedForCurrentBrand(
        WellbeingFeatureRequirements wellbeingFeatureRequirements)
        {
            var supportedBrands = wellbeingFeatureRequirements.SupportedBrandsIds;

            // An empty list counts as no brand supported and gives a negative verdict without
            // querying the device.
            if (!supportedBrands.Any())
            {
                _logger.LogInformation("No supported brands found.");
                return EvaluatedNegativeEvaluationResult;
            }

            return await EvaluateBrandSupport(supportedBrands);
        }

        private async Task<EvaluationStatus> EvaluateMinimumPlatformPrecondition(
            WellbeingFeatureRequirements wellbeingFeatureRequirements)
        {
            // V04 is a floor that the configured minimum can raise but never lower. A configured
            // value below V04 yields V04, and a value above V04 is used as is.
            var minimumPlatform = Platform.V04;
            var minimumPlatformConfig = wellbeingFeatureRequirements.MinimumPlatform;
            minimumPlatform = GetBiggerPlatform(minimumPlatform, minimumPlatformConfig);

            return await IsMinimumPlatformRequirementFulfilled(minimumPlatform);
        }

        /// <summary>
        /// Compares by enum ordering; on a tie the second argument is returned, which equals the
        /// first.
        /// </summary>
        private static Platform GetBiggerPlatform(Platform firstPlatform, Platform secondPlatform)
        {
            return firstPlatform > secondPlatform
                ? firstPlatform
                : secondPlatform;
        }

        private async Task<EvaluationStatus> EvaluateFirmwareVersionPrecondition(WellbeingFeatureRequirements wellbeingFeatureRequirements)
        {
            var minimumFirmwareVersion = wellbeingFeatureRequirements.MinimumFirmwareVersion;

            // A null minimum means there is no firmware requirement, so the check passes without
            // reading the device.
            if (minimumFirmwareVersion == null)
            {
                return EvaluatedPositiveEvaluationStatus;
            }

            return await CheckIfMinimumVersionRequirementFulfilled(minimumFirmwareVersion);
        }

        /// <summary>
        /// When the requirements do not ask for a motion sensor, this passes without touching the
        /// device. Otherwise only the wellbeing readout side is queried, and any exception becomes
        /// a not-completed status.
        /// </summary>
        private async Task<EvaluationStatus> EvaluateMotionSensorPrecondition(WellbeingFeatureRequirements wellbeingFeatureRequirements)
        {
            try
            {
                if (!wellbeingFeatureRequirements.MotionSensor)
                {
                    return EvaluatedPositiveEvaluationStatus;
                }

                var readOutSide = await HearingSystem.Wellbeing().GetReadoutSide();

                var isMotionSensorAvailable = await HearingSystem.Motion()
                    .IsMotionSensorAvailableAsync(readOutSide, CancellationToken.None);

                var evaluationStatus = new EvaluationStatus
                {
                    IsEvaluationSuccessful = true,
                    EvaluationResult = isMotionSensorAvailable
                };

                if (!isMotionSensorAvailable)
                {
                    _logger.LogInformation("Motion sensor is not available.");
                }

                return evaluationStatus;
            }
            catch (Exception e)
            {
                _logger.LogError(e, "EvaluateMotionSensorPrecondition failed");
                return FailedEvaluationResult;
            }
        }

        /// <summary>
        /// Reads the platform of the readout side and passes when it is at or above the minimum by
        /// enum ordering. A device error gives a not-completed status instead of a negative one.
        /// </summary>
        private async Task<EvaluationStatus> IsMinimumPlatformRequirementFulfilled(Platform minimumPlatform)
        {
            try
            {
                var readOutSide = await HearingSystem.Wellbeing().GetReadoutSide();

                var platform = await HearingSystem.Platform().GetAsync(readOutSide);

                var evaluationStatus = new EvaluationStatus
                {
                    IsEvaluationSuccessful = true,
                    EvaluationResult = platform >= minimumPlatform
                };

                // Both versions are logged only on a negative verdict.
                if (!evaluationStatus.EvaluationResult)
                {
                    var logData = new Dictionary<string, string>
                    {
                        { "PlatformVersion", platform.ToString() },
                        { "MinimumPlatformVersion", minimumPlatform.ToString() }
                    };
                    _logger.LogWithCustomDimensions(LogLevel.Information, "Platform version is not supported.", logData);
                }

                return evaluationStatus;
            }
            catch (Exception e)
            {
                _logger.LogError(e, "GetPlatformAsync failed");
                return FailedEvaluationResult;
            }
        }

        /// <summary>
        /// Every side must meet the minimum. The first side below it returns a negative verdict,
        /// and the remaining sides are not queried. Version compares component by component, so
        /// 2.10 is above 2.9. An exception on any side gives a not-completed status.
        /// </summary>
        private async Task<EvaluationStatus> CheckIfMinimumVersionRequirementFulfilled(
            Version minimumFirmwareVersion)
        {
            try
            {
                foreach (var side in _hearingSystemProvider.BleHearingSystem.Sides)
                {
                    var firmwareVersion = await HearingSystem.FirmwareVersion().GetAsync(side);

                    if (firmwareVersion < minimumFirmwareVersion)
                    {
                        var logData = new Dictionary<string, string>
                        {
                            { "FirmwareVersion", firmwareVersion.ToString() },
                            { "MinimumFirmwareVersion", minimumFirmwareVersion.ToString() }
                        };
                        _logger.LogWithCustomDimensions(LogLevel.Information, "Firmware version is not supported.", logData);
                        return EvaluatedNegativeEvaluationResult;
                    }
                }

                return EvaluatedPositiveEvaluationStatus;
            }
            catch (Exception e)
            {
                _logger.LogError(e, "CheckIfMinimumVersionRequirementFulfilled failed");
                return FailedEvaluationResult;
            }
        }

        /// <summary>
        /// The brand is read from the readout side only and looked up in the configured collection.
        /// A read error gives a not-completed status, so the flag stays as it was.
        /// </summary>
        private async Task<EvaluationStatus> EvaluateBrandSupport(ICollection<Brand> supportedBrands)
        {
            try
            {
                var readOutSide = await HearingSystem.Wellbeing().GetReadoutSide();
                var brand = await HearingSystem.DiscoveryInformation().GetBrandAsync(readOutSide);

                var evaluationStatus = new EvaluationStatus
                {
                    IsEvaluationSuccessful = true,
                    EvaluationResult = supportedBrands.Contains(brand)
                };

                if (!evaluationStatus.EvaluationResult)
                {
                    var logData = new Dictionary<string, string>
                    {
                        { "Brand", brand.ToString() }
                    };
                    _logger.LogWithCustomDimensions(LogLevel.Information, "Brand is not supported.", logData);
                }

                return evaluationStatus;
            }
            catch (Exception e)
            {
                _logger.LogError(e, "EvaluateBrandSupport failed");
                return FailedEvaluationResult;
            }
        }

        /// <summary>
        /// Example: with a stored flag of false and a verdict of true, the method saves true and
        /// raises the event with previous false and new true. If the verdict equals the stored
        /// flag, it does nothing and raises no event.
        /// </summary>
        private async Task CheckActiveStateAndInvokeChangedEvent(bool currentIsActiveState)
        {
            var previousIsActiveState = await GetPreviousIsActiveState();

            if (previousIsActiveState != currentIsActiveState)
            {
                // Saving comes before raising, so listeners that read IsActive during the event
                // already see the new value.
                await _configurationService.SetConfiguration(_isWellbeingActiveKey, currentIsActiveState);

                var e = new IsActiveChangedEventArgs(previousIsActiveState, currentIsActiveState);
                _logger.LogInformation($"Changing Wellbeing IsActive to {currentIsActiveState}");
                OnIsActiveChanged(e);
            }
        }

        private async Task<bool> GetPreviousIsActiveState()
        {
            return await _configurationService.GetConfiguration(_isWellbeingActiveKey);
        }

        /// <summary>
        /// Virtual so that a subclass can intercept the notification. Invoking through the
        /// null-conditional means no subscribers is a no-op.
        /// </summary>
        protected virtual void OnIsActiveChanged(IsActiveChangedEventArgs e)
        {
            IsActiveChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Each of the three status properties builds a new instance on every access, so no caller
        /// can alter a shared one. This one means the check could not complete.
        /// </summary>
        private static EvaluationStatus FailedEvaluationResult =>
            new EvaluationStatus
            {
                IsEvaluationSuccessful = false,
                EvaluationResult = false
            };

        /// <summary>
        /// The check completed and the condition was not met; at the end of the chain this saves
        /// false.
        /// </summary>
        private static EvaluationStatus EvaluatedNegativeEvaluationResult =>
            new EvaluationStatus
            {
                IsEvaluationSuccessful = true,
                EvaluationResult = false
            };

        /// <summary>
        /// The check completed and the condition held; the chain continues past it.
        /// </summary>
        private static EvaluationStatus EvaluatedPositiveEvaluationStatus => new EvaluationStatus
        {
            IsEvaluationSuccessful = true,
            EvaluationResult = true
        };
    }
}
