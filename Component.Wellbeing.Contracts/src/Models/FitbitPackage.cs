/*
 * Holds one FIT readout record as a mutable property bag with no behaviour of its own.
 * IMissingActivityDistributor takes these records in a List and returns them as a sequence, so
 * readout and distribution code pass instances between them. LatestFitMinute,
 * LatestFitMinuteUpdate and StepCounter are nullable, so readers must handle a missing value
 * rather than assume zero.
 */
using System;

namespace Component.Wellbeing.Contracts.Models
{
    public class FitbitPackage
    {
        public string Guid { get; set; }

        public string PacketGuid { get; set; }

        public int Order { get; set; }

        public int Class1Raw { get; set; }

        public int Class2Raw { get; set; }

        public int Class3Raw { get; set; }

        public int Class4Raw { get; set; }

        public int Class5Raw { get; set; }
        
        public int Class6Raw { get; set; }

        public int OwnVoiceRaw { get; set; }

        public double LevelMean { get; set; }

        public double LevelMax { get; set; }

        /// <summary>
        /// Nothing here checks that EstimatedTimestampMin is earlier than EstimatedTimestampMax, so
        /// consumers relying on that order must check it themselves.
        /// </summary>
        public DateTime EstimatedTimestampMin { get; set; }

        public DateTime EstimatedTimestampMax { get; set; }

        public DateTime FetchTime { get; set; }
        
        public int OperationTimeCounter { get; set; }

        public uint WindActivity { get; set; }

        public uint Classes { get; set; }

        public uint MobilityClass { get; set; }

        public uint Hp { get; set; }

        public uint Levels { get; set; }

        public int PackageNumber { get; set; }

        public int? LatestFitMinute { get; set; }

        public DateTime? LatestFitMinuteUpdate { get; set; }

        public uint? StepCounter { get; set; }

        public bool Estimated { get; set; }

        public bool Artificial { get; set; }

        public string AppVersion { get; set; }

        public string HearingAidSerialNumber { get; set; }

        public string HearingAidFirmwareVersion { get; set; }
    }
}
