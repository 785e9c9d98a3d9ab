/*
 * Declares the IntelliZoom contract: a per-side read returned as a ValueTask, per-side support
 * checks with an optional ProgramId, a write with a bool result, and a ChangedByUser event.
 * ISideLookNarrowFocusService has the same shape for Slnf.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
using RENBEVIA.Foundation.Shared.Abstractions.Models;

namespace SELLATIX.Apps.Component.RemoteControl.Contracts.Internals
{
    internal interface IIntelliZoomService
    {
        event EventHandler<IntelliZoomChangedArgs> ChangedByUser;

        ValueTask<IntelliZoom> GetAsync(Side side, CancellationToken cancellationToken = default);

        Task<bool> IsSupportedAsync(Side side, CancellationToken cancellationToken = default);

        Task<bool> IsSupportedAsync(ProgramId programId, Side side, CancellationToken cancellationToken = default);

        Task<bool> WriteAsync(IntelliZoom intelliZoom, CancellationToken cancellationToken = default);
    }
}
