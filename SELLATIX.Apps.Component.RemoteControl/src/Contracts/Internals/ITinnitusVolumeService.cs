/*
 * Declares the tinnitus volume contract: a DefaultValue, per-side reads of the volume and of its
 * maximal position, support checks (one of them across any program), and an IsDecoupledAsync check
 * for each side.
 */
using System.Threading;
using System.Threading.Tasks;
using RENBEVIA.Foundation.Shared.Abstractions.Contracts;
using RENBEVIA.Foundation.Shared.Abstractions.Models;

namespace SELLATIX.Apps.Component.RemoteControl.Contracts.Internals
{
    internal interface ITinnitusVolumeService
    {
        int DefaultValue { get; }

        Task<ITinnitusVolume> GetAsync(Side side, CancellationToken cancellationToken = default);

        Task<int> GetMaximalPositionAsync(Side side, CancellationToken cancellationToken = default);

        Task<bool> IsSupportedAsync(Side side, CancellationToken cancellationToken = default);

        Task<bool> IsSupportedInAnyProgram(Side side, CancellationToken cancellationToken = default);

        Task<bool> IsDecoupledAsync(Side side, CancellationToken cancellationToken = default);

        /// <summary>
        /// As in the sound balance write, the token cannot default because the required
        /// receiverSide follows it, so every caller supplies a token and a target side.
        /// </summary>
        Task<bool> WriteAsync(ITinnitusVolume tinnitusVolume, CancellationToken cancellationToken,
            ReceiverSide receiverSide);
    }
}
