/*
 * Derives the ambient mode from two Bluetooth settings, side-look narrow focus and IntelliZoom,
 * and writes it as a pair. _ambientMode caches the last value read or written. GetAsync refreshes
 * it from a connected side, and WriteAsync sets it after a successful write and raises
 * ChangedByUser. Change events from either setting on the master side re-read it and raise
 * StateChanged when it differs. The constructor moves these handlers onto each newly selected
 * Bluetooth hearing system.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Component.Contracts;
using Microsoft.Extensions.Logging;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using SELLATIX.Apps.Component.RemoteControl.Constants;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;
using SELLATIX.Apps.Component.RemoteControl.Enums;
using SELLATIX.Apps.Component.RemoteControl.Helpers.EventArgs;

namespace SELLATIX.Apps.Component.RemoteControl.Services
{
    /// <summary>
    /// The ambient (panorama) mode. The hearing aids have no setting of its own: it is on while
    /// they focus on the front at the widest zoom step (Slnf.LockFront, IntelliZoom.IZoom1), and
    /// switching it off brings back the default direction (Slnf.Off, IntelliZoom.IZoom5).
    /// </summary>
    internal class AmbientModeService : BaseService, IAmbientModeService
    {
        private readonly IIntelliZoomService _intelliZoomService;
        private readonly ISideLookNarrowFocusService _sideLookNarrowFocusService;
        private readonly IConfigurationService _configurationService;
        /// <summary>
        /// Stays Unknown until the first read from a connected side or the first successful write.
        /// </summary>
        private AmbientMode _ambientMode = AmbientMode.Unknown;

        public AmbientModeService(IHearingSystemProvider hearingSystemProvider,
            IIntelliZoomService intelliZoomService,
            ISideLookNarrowFocusService sideLookNarrowFocusService,
            IConfigurationService configurationService,
            ILogger<AmbientModeService> logger)
            : base(hearingSystemProvider, logger)
        {
            _intelliZoomService = intelliZoomService;
            _sideLookNarrowFocusService = sideLookNarrowFocusService;
            _configurationService = configurationService;
            FollowBleHearingSystem(
                hearingSystem => { hearingSystem.IntelliZoom().Changed += OnDirectionChanged; hearingSystem.Slnf().Changed += OnDirectionChanged; },
                hearingSystem => { hearingSystem.IntelliZoom().Changed -= OnDirectionChanged; hearingSystem.Slnf().Changed -= OnDirectionChanged; });
        }

        public event EventHandler<AmbientModeEventArgs> StateChanged;

        public event EventHandler<AmbientModeEventArgs> ChangedByUser;

        public async Task<bool> IsFeatureSupportedAsync(CancellationToken cancellationToken)
        {
            var master = HearingSystemProvider.MasterSide;
            // All three conditions must hold. Because && stops at the first false, the hearing
            // aids are not queried when the configuration switch is off.
            return await _configurationService.GetConfiguration(RcConfigurationKeys.IsAmbientModeFeatureAvailable)
                   && await _intelliZoomService.IsSupportedAsync(master, cancellationToken)
                   && await _sideLookNarrowFocusService.IsSupportedAsync(master, cancellationToken);
        }

        /// <summary>
        /// Read from a connected side; otherwise the mode last read or written.
        /// </summary>
        public async Task<AmbientMode> GetAsync(Side side, CancellationToken cancellationToken)
        {
            if (HearingSystemProvider.BluetoothConnected(side))
            {
                // Both settings are read from the same side. Any other combination, such as
                // LockFront with IZoom5, counts as Off.
                var isOn = await _sideLookNarrowFocusService.GetAsync(side, cancellationToken) == Slnf.LockFront
                           && await _intelliZoomService.GetAsync(side, cancellationToken) == IntelliZoom.IZoom1;
                _ambientMode = isOn ? AmbientMode.On : AmbientMode.Off;
            }

            return _ambientMode;
        }

        public async Task<bool> WriteAsync(AmbientMode ambientMode, CancellationToken cancellationToken)
        {
            // On writes focus before zoom, and Off writes zoom before focus. In both cases the
            // second write runs only when the first returns true.
            var isWritten = ambientMode == AmbientMode.On
                ? await _sideLookNarrowFocusService.WriteAsync(Slnf.LockFront, cancellationToken) && await _intelliZoomService.WriteAsync(IntelliZoom.IZoom1, cancellationToken)
                : await _intelliZoomService.WriteAsync(IntelliZoom.IZoom5, cancellationToken) && await _sideLookNarrowFocusService.WriteAsync(Slnf.Off, cancellationToken);
            Logger.LogInformation($"WriteAsync(), ambient mode {ambientMode} written: {isWritten}");
            if (isWritten)
            {
                _ambientMode = ambientMode;
                // ChangedByUser is raised only for writes made through this method, never for
                // changes the hearing aids report.
                ChangedByUser?.Invoke(this, new AmbientModeEventArgs(ambientMode));
            }

            return isWritten;
        }

        private async void OnDirectionChanged(object sender, SideChangedArgs args)
        {
            // Events from both settings and both sides arrive here, but only the master side's
            // changes are evaluated.
            if (args.Side != HearingSystemProvider.MasterSide)
            {
                return;
            }

            // The previous value is captured before GetAsync overwrites _ambientMode. For example,
            // focus switching to LockFront while zoom is already IZoom1 turns Off into On and
            // raises StateChanged. A change that still leaves the pair mismatched gives Off to Off
            // and raises nothing.
            var previous = _ambientMode;
            try
            {
                if (await GetAsync(args.Side, CancellationToken.None) != previous)
                {
                    StateChanged?.Invoke(this, new AmbientModeEventArgs(_ambientMode));
                }
            }
            catch (RENBEVIA.Foundation.General.AppBaseException exception)
            {
                // Only AppBaseException and its subclasses are caught here. In that case no
                // StateChanged is raised.
                Logger.LogError(exception, "AppBaseException at OnDirectionChanged()");
            }
        }
    }
}
