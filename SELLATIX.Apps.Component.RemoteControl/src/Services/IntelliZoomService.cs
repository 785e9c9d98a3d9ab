/*
 * Binds the IntelliZoom setting to the shared Bluetooth setting base, with reads of one side and
 * writes to both sides that raise ChangedByUser. Its constructor does not call FollowStateChanges,
 * so this service's StateChanged is not raised. AmbientModeService subscribes to the hearing
 * system's IntelliZoom events directly instead.
 */
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using RENBEVIA.Foundation.Bluetooth.Abstractions;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using SELLATIX.Apps.Component.RemoteControl.Contracts;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;

namespace SELLATIX.Apps.Component.RemoteControl.Services
{
    /// <summary>
    /// The span of the directional focus (zoom) of the hearing aids.
    /// </summary>
    internal class IntelliZoomService : BluetoothSettingService<IntelliZoom, IntelliZoomChangedArgs>, IIntelliZoomService
    {
        public IntelliZoomService(IHearingSystemProvider hearingSystemProvider, IProgramService programService, ILogger<IntelliZoomService> logger)
            : base(hearingSystemProvider, programService, logger)
        {
        }

        /// <summary>
        /// Awaits the base read inside a ValueTask. When the side is not connected, ReadAsync's
        /// HearingSystemNotAvailableException surfaces as a faulted ValueTask.
        /// </summary>
        public async ValueTask<IntelliZoom> GetAsync(Side side, CancellationToken cancellationToken) => await ReadAsync(side, cancellationToken);

        protected override ISideSettingFeature<IntelliZoom, IntelliZoomChangedArgs> Feature(IHearingSystem hearingSystem) => hearingSystem.IntelliZoom();

        protected override IntelliZoomChangedArgs ChangedArgs(Side side, IntelliZoom value) => new IntelliZoomChangedArgs { Side = side, Position = value };
    }
}
