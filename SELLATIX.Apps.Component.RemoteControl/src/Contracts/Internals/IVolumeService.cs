/*
 * Declares the volume contract: a DefaultValue, plus per-side reads of the volume, its maximal
 * position, its availability, and whether that side can be adjusted independently.
 */
using System.Threading;
using System.Threading.Tasks;
using RENBEVIA.Foundation.Shared.Abstractions.Contracts;
using RENBEVIA.Foundation.Shared.Abstractions.Models;

namespace SELLATIX.Apps.Component.RemoteControl.Contracts.Internals
{
    internal interface IVolumeService
    {
        int DefaultValue { get; }

        Task<IVolume> GetAsync(Side side, CancellationToken cancellationToken = default);

        Task<int> GetMaximalPositionAsync(Side side, CancellationToken cancellationToken = default);

        Task<bool> CanAdjustIndependentlyAsync(Side side, CancellationToken cancellationToken = default);

        Task<bool> IsAvailableAsync(Side side, CancellationToken cancellationToken = default);

        /// <summary>
        /// Like the CROS write, this takes a raw slider value, but it also names the receiving
        /// side.
        /// </summary>
        Task<bool> WriteAsync(int sliderValue, CancellationToken cancellationToken, ReceiverSide receiverSide);
    }
}
