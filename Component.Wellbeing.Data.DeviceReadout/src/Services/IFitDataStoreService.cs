/*
 * Declares the storage steps of a readout: long-term activity, fit packets with their
 * ReadoutMetaData, the metadata itself, and missing operation time from that metadata.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Component.Wellbeing.Data.DeviceReadout.Models;
using RENBEVIA.Foundation.Bluetooth.Wellbeing.Abstractions.Models;

namespace Component.Wellbeing.Data.DeviceReadout.Services
{
    public interface IFitDataStoreService
    {
        Task StoreLongTermActivity(DataLoggingWellbeingDto longTermData);
        Task StoreFitPackets(IList<FitPacketDto> fitPackets, ReadoutMetaData readoutMetaData);
        Task StoreReadoutMetaData(ReadoutMetaData readoutMetaData);
        Task StoreMissingOperationTime(ReadoutMetaData readoutMetaData);
    }
}
