/*
 * Answers capability questions about the hearing system by asking the matching audio service about
 * the master side. Every method follows the same shape: await the service, log the result, then
 * return it. A HearingSystemNotAvailableException or AppBaseException is logged and turned into
 * false, so false covers both an unsupported feature and a failed query. Other exception types
 * propagate to the caller.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using SELLATIX.Apps.Component.RemoteControl.Contracts;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;
using SELLATIX.Apps.Component.RemoteControl.Exceptions;
using RENBEVIA.Foundation.General;
using RENBEVIA.Foundation.Shared.Abstractions.Models;

namespace SELLATIX.Apps.Component.RemoteControl.Helpers
{
    internal class InformationProvider : IInformationProvider
    {
        /// <summary>
        /// Supplies MasterSide, the side that every query below is addressed to.
        /// </summary>
        private readonly IHearingSystemProvider _hearingSystemProvider;
        private readonly ILogger<InformationProvider> _logger;
        private readonly IVolumeService _volumeService;
        private readonly ISoundBalanceService _soundBalanceService;
        private readonly IIntelliZoomService _intelliZoomService;
        private readonly ITinnitusVolumeService _tinnitusVolumeService;

        public InformationProvider(IHearingSystemProvider hearingSystemProvider,
            ILogger<InformationProvider> logger,
            IVolumeService volumeService,
            ISoundBalanceService soundBalanceService,
            IIntelliZoomService intelliZoomService,
            ITinnitusVolumeService tinnitusVolumeService)
        {
            _hearingSystemProvider = hearingSystemProvider;
            _logger = logger;
            _volumeService = volumeService;
            _soundBalanceService = soundBalanceService;
            _intelliZoomService = intelliZoomService;
            _tinnitusVolumeService = tinnitusVolumeService;
        }

        /// <summary>
        /// True when the two sides' volumes can be adjusted independently, as the volume service
        /// reports for the master side.
        /// </summary>
        public async Task<bool> IsVolumeControlDecoupled()
        {
            try
            {
                // MasterSide is read inside the try, so an exception of the two caught types
                // thrown while reading it also yields false.
                bool canAdjustVolume = await _volumeService.CanAdjustIndependentlyAsync(_hearingSystemProvider.MasterSide);
                _logger.LogInformation($"IsVolumeControlDecoupled(), Can adjust volume {canAdjustVolume} ");

                return canAdjustVolume;
            }
            catch (HearingSystemNotAvailableException hearingSystemNotAvailableException)
            {
                // HearingSystemNotAvailableException derives from RemoteControlException, which is
                // not an AppBaseException, so it needs its own clause.
                _logger.LogError(hearingSystemNotAvailableException, nameof(IsVolumeControlDecoupled) + " | No Hearing system is available");
            }
            catch (AppBaseException appException)
            {
                _logger.LogError(appException, "AppBaseException : IsVolumeControlDecoupled");
            }

            // Reached only after a caught exception, because the successful path returns inside
            // the try.
            return false;
        }

        public async Task<bool> IsAnyProgramSupportsTinnitus()
        {
            try
            {
                // True when at least one program on the master side supports tinnitus volume.
                bool isSupported = await _tinnitusVolumeService.IsSupportedInAnyProgram(_hearingSystemProvider.MasterSide);
                _logger.LogInformation($"IsAnyProgramSupportsTinnitus(), isSupported  {isSupported} ");

                return isSupported;
            }
            catch (HearingSystemNotAvailableException hearingSystemNotAvailableException)
            {
                _logger.LogError(hearingSystemNotAvailableException, nameof(IsAnyProgramSupportsTinnitus) + " | No Hearing system is available");
            }
            catch (AppBaseException appException)
            {
                _logger.LogError(appException, "AppBaseException : IsAnyProgramSupportsTinnitus");
            }

            return false;
        }

        public async Task<bool> IsAnyProgramSupportsSoundBalance()
        {
            try
            {
                // Same pattern for sound balance, again judged across all programs of the master
                // side.
                bool isSupported = await _soundBalanceService.IsSupportedInAnyProgram(_hearingSystemProvider.MasterSide);
                _logger.LogInformation("IsAnyProgramSupportsSoundBalance(), Is Sound balance supported" + $"  {isSupported} ");

                return isSupported;
            }
            catch (HearingSystemNotAvailableException hearingSystemNotAvailableException)
            {
                _logger.LogError(hearingSystemNotAvailableException, nameof(IsAnyProgramSupportsSoundBalance) + " | No Hearing system is available");
            }
            catch (AppBaseException appException)
            {
                _logger.LogError(appException, "AppBaseException  : IsAnyProgramSupportsSoundBalance");
            }

            return false;
        }

        public async Task<bool> IsDirectionalHearingSupported()
        {
            try
            {
                // Unlike the other checks, this one asks about the universal program only, not
                // about any program.
                bool isSupported = await _intelliZoomService.IsSupportedAsync(ProgramId.Universal, _hearingSystemProvider.MasterSide);
                _logger.LogInformation("IsDirectionalHearingSupported(), " + $"Is IntelliZoomSupported {isSupported}");

                return isSupported;
            }
            catch (HearingSystemNotAvailableException hearingSystemNotAvailableException)
            {
                _logger.LogError(hearingSystemNotAvailableException, nameof(IsDirectionalHearingSupported) + " | No Hearing system is available");
            }
            catch (AppBaseException appException)
            {
                _logger.LogError(appException, $"AppBaseException - {nameof(IsDirectionalHearingSupported)}()");
            }

            return false;
        }
    }
}
