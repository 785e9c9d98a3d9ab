/*
 * Reads whether own voice detection training succeeded on the hearing-aid side chosen for readout,
 * and publishes that as the feature status. Refresh takes the BLE hearing system from the provider
 * and checks that the readout side is connected. It then asks whether own voice detection is
 * supported on that side and maps the training flag to Supported or SupportedInactive. It stores
 * the value in configuration and only then sets Status, which notifies StatusChanged subscribers.
 * An unreachable system, or any exception while reading, sets Unknown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Contracts.Models;
using Component.HearingAidConnection.Abstractions;
using Component.Wellbeing.Contracts;
using Microsoft.Extensions.Logging;
using RENBEVIA.Foundation.Bluetooth.Abstractions;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
using RENBEVIA.Foundation.Bluetooth.Wellbeing.Abstractions;
using RENBEVIA.Foundation.Shared.Abstractions.Models;

namespace Component.Wellbeing.Data.DeviceReadout.Models
{
    public class OvdTrainingHearingSystemFeature : BaseHearingSystemFeature
    {
        private readonly ILogger<OvdTrainingHearingSystemFeature> _logger;
        private readonly IBleHearingSystemProvider _bleHearingSystemProvider;
        private readonly IConfigurationService _configurationService;

        public OvdTrainingHearingSystemFeature(IBleHearingSystemProvider bleHearingSystemProvider,
            ILogger<OvdTrainingHearingSystemFeature> logger,
            IConfigurationService configurationService)
        {
            _logger = logger;
            _bleHearingSystemProvider = bleHearingSystemProvider;
            _configurationService = configurationService;
        }

        public override async Task Refresh()
        {
            IHearingSystem bleHearingSystem = _bleHearingSystemProvider.BleHearingSystem;

            // A null system short-circuits before the connection check. The connection check sits
            // outside the try below, so an exception thrown by it reaches the caller instead of
            // setting Unknown.
            if (bleHearingSystem == null || !await IsHearingAidConnected(bleHearingSystem))
            {
                _logger.LogWarning(
                    "Could not read FeatureState as hearing system is not reachable.");
                Status = FeatureStatus.Unknown;
                return;
            }

            try
            {
                Side readoutSide = await GetReadoutSide(bleHearingSystem);

                // When that side does not support own voice detection, Refresh returns and leaves
                // Status and the stored configuration as they were.
                if (!await bleHearingSystem.Wellbeing()
                    .IsOwnVoiceDetectionSupportedAsync(readoutSide))
                {
                    return;
                }

                bool isOvdTrainingSuccessful = await bleHearingSystem.Wellbeing()
                    .GetOwnVoiceDetectionTrainingSuccessfulAsync(readoutSide, CancellationToken.None);

                FeatureStatus featureStatus = isOvdTrainingSuccessful
                    ? FeatureStatus.Supported
                    : FeatureStatus.SupportedInactive;

                // The configuration is written before Status is assigned, so subscribers hear of
                // the new value only after it is stored. If this write throws, the catch sets
                // Unknown instead.
                await _configurationService.SetConfiguration(Component.Wellbeing.Contracts.ConfigurationKeys.OVPFeatureStatus,
                    featureStatus);

                Status = featureStatus;
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error while reading the OwnVoiceDetectionTrainingSuccessful value");
                Status = FeatureStatus.Unknown;
            }
        }

        /// <summary>
        /// Counts as connected only when the readout side reports ConnectionStatus.Connected; the
        /// other side is not consulted.
        /// </summary>
        private static async Task<bool> IsHearingAidConnected(IHearingSystem bleHearingSystem)
        {
            Side readoutSide = await GetReadoutSide(bleHearingSystem);
            return bleHearingSystem
                       .DeviceState()
                       .GetConnectionStatus(readoutSide) ==
                   ConnectionStatus.Connected;
        }

        private static async Task<Side> GetReadoutSide(IHearingSystem bleHearingSystem)
        {
            return await bleHearingSystem.Wellbeing().GetReadoutSide();
        }
    }
}
