using System.Collections.Generic;
using System.Threading.Tasks;
using Component.Wellbeing.Data.DeviceReadout.Models;
using RENBEVIA.Foundation.Bluetooth.Wellbeing.Abstractions.Models;

namespace Component.Wellbeing.Data.DeviceReadout.Interfaces.Utils
{
    /// <summary>
    /// Stores FitPackets to Persistence.
    /// </summary>
    public interface IFitPacketPersistence
    {
        /// <summary>
        /// Saves the given <see cref="FitPacketDto"/> values
        /// </summary>
        /// <param name="fitPacketPersistenceDtos">The <see cref="FitPacketPersistenceDto"/> to save</param>
        /// <returns>If new packets have been saved</returns>
        Task<bool> SaveFitPackets(IEnumerable<FitPacketPersistenceDto> fitPacketPersistenceDtos);
    }
}
