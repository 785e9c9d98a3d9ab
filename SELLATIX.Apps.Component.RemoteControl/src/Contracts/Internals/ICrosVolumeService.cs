/*
 * Declares the CROS volume contract: a DefaultValue, per-side reads of the HiType and of the
 * ICrosVolume, a per-side maximum position, and an availability check.
 */
using System.Threading;
using System.Threading.Tasks;
using RENBEVIA.Foundation.Shared.Abstractions.Contracts;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using SELLATIX.Apps.Component.RemoteControl.Enums;

namespace SELLATIX.Apps.Component.RemoteControl.Contracts.Internals
{
    internal interface ICrosVolumeService
    {
        int DefaultValue { get; }

        Task<HiType> GetHiType(Side side);

        Task<ICrosVolume> GetAsync(Side side, CancellationToken cancellationToken);

        Task<int> GetMaximumPositionAsync(Side side, CancellationToken cancellationToken);

        Task<bool> IsAvailableAsync(Side side, CancellationToken cancellationToken);

        /// <summary>
        /// The write takes a plain int slider value and has no Side or ReceiverSide argument,
        /// unlike the volume and sound balance writes.
        /// </summary>
        Task<bool> WriteAsync(int sliderValue, CancellationToken cancellationToken);
    }
}
