/*
 * Pairs a fetched FitPacketDto with its Guid, fetch time and operation time and with the previous
 * readout's values. LatestFitMinute and PacketNumber read straight from FitPacket, so they throw
 * NullReferenceException while FitPacket is null.
 */
using System;
using RENBEVIA.Foundation.Bluetooth.Wellbeing.Abstractions.Models;

namespace Component.Wellbeing.Data.DeviceReadout.Models
{
    public class FitPacketPersistenceDto
    {
        public string Guid { get; set; }
        public FitPacketDto FitPacket { get; set; }
        public DateTime FetchTime { get; set; }
        public int OperationTime { get; set; }

        public uint LatestFitMinute => FitPacket.DataLoggingLatestFitMinute;

        public uint PacketNumber => FitPacket.PacketNumber;

        public int PreviousOperationTime { get; set; }
        public DateTime PreviousFetchTime { get; set; }
    }
}
