/*
 * Declares the Slnf contract, with the same shape as IIntelliZoomService: a per-side ValueTask
 * read, per-side support checks with an optional ProgramId, a write with a bool result, and a
 * ChangedByUser event carrying SlnfChangedArgs.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;

namespace SELLATIX.Apps.Component.RemoteControl.Contracts.Internals
{
    internal interface ISideLookNarrowFocusService
    {
        event EventHandler<SlnfChangedArgs> ChangedByUser;

        ValueTask<Slnf> GetAsync(Side side, CancellationToken cancellationToken = default);

        Task<bool> IsSupportedAsync(Side side, CancellationToken cancellationToken = default);

        Task<bool> IsSupportedAsync(ProgramId programId, Side side, CancellationToken cancellationToken = default);

        Task<bool> WriteAsync(Slnf slnf, CancellationToken cancellationToken = default);
    }
}
