/*
 * Answers the home screen's feature-support questions by querying hearing system services,
 * configuration and the application feature service. Most checks target the master side from the
 * hearing system provider, while the sound balance and streaming checks walk every side. Each
 * support check catches HearingSystemNotAvailableException and AppBaseException, logs them and
 * reports false, so callers get a plain yes or no; other exception types still propagate.
 * Streaming support stores its last answer under a configuration key and reads it back while
 * Bluetooth is not fully connected.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Contracts.Models;
using Microsoft.Extensions.Logging;
using SELLATIX.Apps.Component.RemoteControl.Constants;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;
using SELLATIX.Apps.Component.RemoteControl.Enums;
using SELLATIX.Apps.Component.RemoteControl.Exceptions;
using RENBEVIA.Foundation.Bluetooth.Abstractions;
using RENBEVIA.Foundation.General;
using RENBEVIA.Foundation.Shared.Abstractions.Models;

namespace SELLATIX.Apps.Component.RemoteControl.Helpers
{
    internal class HomeViewModelHelper : IHomeViewModelHelper
    {
        private readonly ICrosVolumeService _crosVolumeService;

        private readonly IHearingSystemProvider _hearingSystemProvider;

        private readonly ITinnitusVolumeService _tinnitusVolumeService;

        private readonly ISoundBalanceService _soundBalanceService;

        private readonly IIntelliZoomService _intelliZoomService;

        private readonly ILogger<HomeViewModelHelper> _logger;

        private readonly IConfigurationService _configurationService;

        private readonly IApplicationFeatureService _applicationFeatureService;

        public HomeViewModelHelper(ICrosVolumeService crosVolumeService, IHearingSystemProvider hearingSystemProvider, ITinnitusVolumeService tinnitusVolumeService, ISoundBalanceService soundBalanceService, IIntelliZoomService intelliZoomService, ILogger<HomeViewModelHelper> logger, IConfigurationService configurationService, IApplicationFeatureService applicationFeatureService)
        {
            _crosVolumeService       = crosVolumeService;
            _hearingSystemProvider   = hearingSystemProvider;
            _tinnitusVolumeService   = tinnitusVolumeService;
            _soundBalanceService     = soundBalanceService;
            _intelliZoomService      = intelliZoomService;
            _logger                  = logger;
            _configurationService    = configurationService;
            // CachedViewList starts empty and is only exposed here; nothing in this class reads or
            // writes its entries.
            CachedViewList           = new Dictionary<string, object>();
            _applicationFeatureService = applicationFeatureService;
        }

        public IDictionary<string, object> CachedViewList { get; }

        public async Task<bool> IsDirectionalHearingSupported()
        {
            try
            {
                // Only the master side is asked; support on the other side is not checked.
                var isIntelliZoomSupported = await _intelliZoomService.IsSupportedAsync(_hearingSystemProvider.MasterSide);
                _logger.LogInformation($"{nameof(IsDirectionalHearingSupported)}() : " + $"IsIntelliZoomSupported is {isIntelliZoomSupported}");
                return isIntelliZoomSupported;
            }
            catch (HearingSystemNotAvailableException e)
            {
                _logger.LogError(e, "IsDirectionalHearingSupported | No Hearing system is available");
            }
            catch (AppBaseException e)
            {
                _logger.LogError(e, $"AppBaseException - {nameof(IsDirectionalHearingSupported)}()");
            }
            // Reached only after a caught exception, which turns an unavailable hearing system
            // into "not supported".
            return false;
        }

        public async Task<bool> IsTinnitusSupported()
        {
            bool isTinnitusSupported = false;
            try
            {
                isTinnitusSupported = await _tinnitusVolumeService.IsSupportedAsync(_hearingSystemProvider.MasterSide);
                _logger.LogInformation($"{nameof(IsTinnitusSupported)} - {isTinnitusSupported}, for Side : {_hearingSystemProvider.MasterSide}");
            }
            catch (HearingSystemNotAvailableException e)
            {
                _logger.LogError(e, "IsTinnitusSupported | No Hearing system is available");
            }
            catch (AppBaseException e)
            {
                _logger.LogError(e, $"AppBaseException - {nameof(IsTinnitusSupported)}()");
            }
            return isTinnitusSupported;
        }

        public async Task<bool> IsSoundBalanceSupported()
        {
            // One side that is unsupported or fails ends the method with false, so every side must
            // succeed for true. With no sides, as when no hearing system is present, the loop is
            // skipped and the result is true.
            foreach (var side in _hearingSystemProvider.Sides)
            {
                bool isSbSupported = false;
                try
                {
                    isSbSupported = await _soundBalanceService.IsSupportedAsync(side);
                    _logger.LogInformation($"{nameof(IsSoundBalanceSupported)}() - {isSbSupported}, for Side : {side}");
                }
                catch (HearingSystemNotAvailableException e)
                {
                    _logger.LogError(e, "IsSoundBalanceSupported | No Hearing system is available");
                }
                catch (AppBaseException e)
                {
                    _logger.LogError(e, $"AppBaseException - {nameof(IsSoundBalanceSupported)}()");
                }

                // isSbSupported stays false when either exception was caught, so an error on one
                // side counts as unsupported for the whole system.
                if (!isSbSupported)
                {
                    return false;
                }
            }

            return true;
        }

        public Task<FeatureStatus> GetSoundBalanceFeatureStatus()
        {
            // Looks up the named application feature flag; this method adds only logging around
            // the returned task.
            var featureEnabled = _applicationFeatureService.GetApplicationFeatureStatus("IsSoundBalanceEnabled");
            _logger.LogInformation($"{nameof(GetSoundBalanceFeatureStatus)}() - " + $"Application feature status is {featureEnabled}");

            return featureEnabled;
        }

        public async Task<bool> IsStreamingSupported()
        {
            try
            {
                // BluetoothConnected() is false if any side is disconnected, so a partly connected
                // binaural system also takes this cached path.
                if (!_hearingSystemProvider.BluetoothConnected())
                {
                    // The stored flag is returned only if the key exists. Without a previously
                    // stored value, the answer is false and nothing is written.
                    if (await _configurationService.ContainsConfiguration<bool>(InternalConfigurationKeys.IsStreamingDeviceBonded))
                    {
                        var result = await _configurationService.GetConfiguration<bool>(InternalConfigurationKeys.IsStreamingDeviceBonded);
                        _logger.LogInformation($"From Cached, {nameof(IsStreamingSupported)}() - {result}");

                        return result;
                    }

                    return false;
                }

                // Sides are queried in order. The first side that reports a phone clip or at least
                // one TV box settles the answer as true, and that answer is stored.
                foreach (var side in _hearingSystemProvider.Sides)
                {
                    var isStreamingDevicesAvailable = await _hearingSystemProvider.BleHearingSystem.Streaming().GetAvailableDevicesAsync(side);
                    _logger.LogInformation($"{nameof(IsStreamingSupported)}() - {isStreamingDevicesAvailable}, for side : {side}");

                    if (isStreamingDevicesAvailable.PhoneClipAvailable || isStreamingDevicesAvailable.NumberOfTvBoxes > 0)
                    {
                        await _configurationService.SetConfiguration(InternalConfigurationKeys.IsStreamingDeviceBonded, true);
                        return true;
                    }
                }
            }
            catch (AppBaseException e)
            {
                _logger.LogError(e, $"AppBaseException at {nameof(IsStreamingSupported)}");
            }

            // Reached when no side reported a streaming device or an AppBaseException was caught.
            // False is stored, so a later check while disconnected also returns false from the
            // stored value.
            await _configurationService.SetConfiguration(InternalConfigurationKeys.IsStreamingDeviceBonded, false);

            return false;
        }

        public async Task<bool> IsCrosBiCrosSupported()
        {
            try
            {
                // The configuration flag gates the device query: when it is false, the hearing
                // instrument type is never read.
                var crosBiCrosEnabled = await _configurationService.GetConfiguration<bool>(RcConfigurationKeys.IsCrosBicrosFeatureAvailable);
                if (!crosBiCrosEnabled)
                {
                    return false;
                }

                var hearingInstrumentType = await _crosVolumeService.GetHiType(_hearingSystemProvider.MasterSide);

                // Both Cros and BiCros count as supported; any other HiType gives false.
                var isCrosBiCrosSupported = hearingInstrumentType == HiType.Cros || hearingInstrumentType == HiType.BiCros;
                _logger.LogInformation($"{nameof(IsCrosBiCrosSupported)}() - {isCrosBiCrosSupported}");

                return isCrosBiCrosSupported;
            }
            catch (HearingSystemNotAvailableException e)
            {
                _logger.LogError(e, "IsCrosBiCrosSupported | No Hearing system is available");
            }
            catch (AppBaseException e)
            {
                _logger.LogError(e, $"AppBaseException - {nameof(IsCrosBiCrosSupported)}()");
            }
            return false;
        }
    }
}
