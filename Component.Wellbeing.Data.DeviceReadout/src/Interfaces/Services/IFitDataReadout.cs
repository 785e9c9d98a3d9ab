/*
 * Declares the asynchronous hearing-aid reads: a connection check, fit packets by uint offset, the
 * operation timer and long-term activity; all but the connection check take a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using RENBEVIA.Foundation.Bluetooth.Wellbeing.Abstractions.Models;

namespace Component.Wellbeing.Data.DeviceReadout.Interfaces.Services
{
    public interface IFitDataReadout
    {
        Task<bool> AreHearingAidsConnected();

        Task<FitPacketDto> ReadFitPacket(uint offset, CancellationToken cancellationToken);

        Task<uint> ReadOperationTimer(CancellationToken cancellationToken);

        Task<DataLoggingWellbeingDto> ReadLongTermActivity(CancellationToken cancellationToken);
    }
}
