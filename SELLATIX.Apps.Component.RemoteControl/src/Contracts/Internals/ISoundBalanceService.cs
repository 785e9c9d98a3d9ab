/*
 * Declares the sound balance contract: a DefaultValue, per-side support checks, one of them across
 * any program, a read, and a maximum position returned as a ValueTask.
 */
using System.Threading;
using System.Threading.Tasks;
using RENBEVIA.Foundation.Shared.Abstractions.Contracts;
using RENBEVIA.Foundation.Shared.Abstractions.Models;

namespace SELLATIX.Apps.Component.RemoteControl.Contracts.Internals
{
    internal interface ISoundBalanceService
    {
        int DefaultValue { get; }

        Task<bool> IsSupportedAsync(Side side, CancellationToken cancellationToken = default);

        Task<bool> IsSupportedInAnyProgram(Side side, CancellationToken cancellationToken = default);

        Task<ISoundBalance> GetAsync(Side side, CancellationToken cancellationToken = default);

        ValueTask<int> GetMaximumPositionAsync(Side side, CancellationToken cancellationToken = default);

        /// <summary>
        /// The token comes before the required receiverSide, so it cannot have a default, and
        /// callers must pass both.
        /// </summary>
        Task<bool> WriteAsync(ISoundBalance soundBalance, CancellationToken cancellationToken,
            ReceiverSide receiverSide);
    }
}
