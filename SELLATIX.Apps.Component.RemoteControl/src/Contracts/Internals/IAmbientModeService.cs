/*
 * Declares the ambient mode contract: an asynchronous support check, a per-side read returning
 * AmbientMode, and a write with a bool result. Both StateChanged and ChangedByUser carry
 * AmbientModeEventArgs, so subscribers can tell general state changes from user-made ones.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using SELLATIX.Apps.Component.RemoteControl.Enums;
using SELLATIX.Apps.Component.RemoteControl.Helpers.EventArgs;

namespace SELLATIX.Apps.Component.RemoteControl.Contracts.Internals
{
    internal interface IAmbientModeService
    {
        event EventHandler<AmbientModeEventArgs> StateChanged;

        event EventHandler<AmbientModeEventArgs> ChangedByUser;

        Task<bool> IsFeatureSupportedAsync(CancellationToken cancellationToken = default);

        Task<AmbientMode> GetAsync(Side side, CancellationToken cancellationToken = default);

        Task<bool> WriteAsync(AmbientMode ambientMode, CancellationToken cancellationToken = default);
    }
}
