// Stand-in for the wellbeing, hearing-as-a-service, acoustic and audio abstractions of the
// hearing-aid device layer, which is not served here: the wellbeing datalogging readout and the
// leasing (hearing as a service) of a hearing system, reached as extensions
// (hearingSystem.Wellbeing(), hearingSystem.HearingAsAService()), the write-only acoustic (tone)
// channel, and the error of a write refused while a tone plays.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using RENBEVIA.Foundation.Bluetooth.Abstractions;
using RENBEVIA.Foundation.Bluetooth.HearingAsAService.Abstractions.Models;
using RENBEVIA.Foundation.Bluetooth.Wellbeing.Abstractions.Models;
using RENBEVIA.Foundation.General;
using RENBEVIA.Foundation.Shared.Abstractions.Contracts;
using RENBEVIA.Foundation.Shared.Abstractions.Models;

namespace RENBEVIA.Foundation.Bluetooth.Wellbeing.Abstractions
{
    /// <summary>
    /// The datalogging of a hearing system: fit packets (one per period, newest first), the
    /// long-term mobility counters and what the readout side supports.
    /// </summary>
    public interface IWellbeingExtension : IExtension
    {
        /// <summary>
        /// The side the data is read from: the master side while it is connected, else the other.
        /// </summary>
        Task<Side> GetReadoutSide();

        /// <summary>
        /// When datalogging was last reset, in Unix seconds.
        /// </summary>
        Task<uint> GetDataLoggingResetTimeStampAsync(Side side, CancellationToken cancellationToken);

        /// <summary>
        /// Chooses the packet GetFitPacketAsync reads (0 = newest); false when there is none.
        /// </summary>
        Task<bool> SetCurrentFitPacketOffsetAsync(uint offset, Side side, CancellationToken cancellationToken);

        Task<FitPacketDto> GetFitPacketAsync(Side side, CancellationToken cancellationToken);

        Task<DataLoggingWellbeingDto> GetSnapshotMobilityClassesAsync(Side side, CancellationToken cancellationToken);

        Task<bool> IsOwnVoiceDetectionSupportedAsync(Side side);

        Task<bool> GetOwnVoiceDetectionTrainingSuccessfulAsync(Side side, CancellationToken cancellationToken);

        Task<bool> IsStepCounterSupportedAsync(Side side, CancellationToken cancellationToken);
    }

    public static class WellbeingHearingSystemExtension
    {
        public static IWellbeingExtension Wellbeing(this IHearingSystem hearingSystem) => hearingSystem.GetExtension<IWellbeingExtension>();
    }
}

namespace RENBEVIA.Foundation.Bluetooth.Wellbeing.Abstractions.Enums
{
    /// <summary>
    /// Declares the namespace that the datalogging reset detector imports; nothing from it is used.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace RENBEVIA.Foundation.Bluetooth.Wellbeing.Abstractions.Models
{
    /// <summary>
    /// One datalogging packet: a minute's values per package. PacketNumber counts from 1 after
    /// each restart of the hearing aid.
    /// </summary>
    public class FitPacketDto
    {
        public uint PacketNumber { get; set; }

        public uint DataLoggingLatestFitMinute { get; set; }

        public IEnumerable<FitPacketPackageDto> FitPackages { get; set; }
    }

    public class FitPacketPackageDto
    {
        public uint OwnVoice { get; set; }

        public uint Class1 { get; set; }

        public uint Class2 { get; set; }

        public uint Class3 { get; set; }

        public uint Class4 { get; set; }

        public uint Class5 { get; set; }

        public uint Class6 { get; set; }

        public double LevelMax { get; set; }

        public double LevelMean { get; set; }

        public uint WindActivity { get; set; }

        public uint Classes { get; set; }

        public uint MobilityClass { get; set; }

        public uint Hp { get; set; }

        public uint Levels { get; set; }

        public uint? StepCounter { get; set; }
    }

    /// <summary>
    /// The long-term mobility counters (minutes per class) and the step counter.
    /// </summary>
    public class DataLoggingWellbeingDto
    {
        public uint MobilityClassMotionless { get; set; }

        public uint MobilityClassRelaxing { get; set; }

        public uint MobilityClassLessActive { get; set; }

        public uint MobilityClassMoreActive { get; set; }

        public uint MobilityClassSports { get; set; }

        public uint MobilityClassStrenuousSports { get; set; }

        public uint? StepCounter { get; set; }
    }
}

namespace RENBEVIA.Foundation.Bluetooth.HearingAsAService.Abstractions
{
    /// <summary>
    /// Leasing on the hearing aids: once enabled, the provided usage time runs down while worn;
    /// when it is used up, the time until shutdown runs down.
    /// </summary>
    public interface IHearingAsAServiceExtension : IExtension
    {
        Task<bool> IsSupportedAsync(Side side, CancellationToken cancellationToken);

        Task<HearingAsAServiceStatus> GetStatusAsync(Side side, CancellationToken cancellationToken);

        Task<TimeSpan> GetProvidedUsageTimeAsync(Side side, CancellationToken cancellationToken);

        Task<TimeSpan> GetRemainingUsageTimeAsync(Side side, CancellationToken cancellationToken);

        Task<TimeSpan> GetTimeUntilShutDownAsync(Side side, CancellationToken cancellationToken);

        Task<bool> WriteProvidedUsageTimeAsync(TimeSpan providedUsageTime, CancellationToken cancellationToken, ReceiverSide receiverSide);

        Task<bool> EnableAsync(CancellationToken cancellationToken, ReceiverSide receiverSide);

        Task<bool> DisableAsync(CancellationToken cancellationToken, ReceiverSide receiverSide);
    }

    public static class HearingAsAServiceHearingSystemExtension
    {
        public static IHearingAsAServiceExtension HearingAsAService(this IHearingSystem hearingSystem) => hearingSystem.GetExtension<IHearingAsAServiceExtension>();
    }
}

namespace RENBEVIA.Foundation.Bluetooth.HearingAsAService.Abstractions.Models
{
    public enum HearingAsAServiceStatus
    {
        Disabled,
        Enabled,
    }
}

namespace RENBEVIA.Foundation.Acoustic.Abstractions
{
    /// <summary>
    /// A hearing system driven by tones from the phone's speaker: it can be written, not read.
    /// </summary>
    public interface IHearingSystem
    {
        IEnumerable<Side> Sides { get; }

        Side MasterSide { get; }

        bool HasSide(Side side);

        IAcousticVolumeFeature Volume();

        IAcousticTinnitusFeature Tinnitus();
    }

    public interface IAcousticVolumeFeature
    {
        Task<bool> CanAdjustIndependentlyAsync(Side side, CancellationToken cancellationToken);

        Task<int> GetMaximalPositionAsync(Side side, CancellationToken cancellationToken);

        Task<bool> IsSupportedAsync(Side side, ProgramId programId, CancellationToken cancellationToken);

        Task<bool> IsDecoupledAsync(Side side, CancellationToken cancellationToken);

        Task<bool> WriteAsync(IVolume volume, CancellationToken cancellationToken, ReceiverSide receiverSide);
    }

    public interface IAcousticTinnitusFeature
    {
        Task<int> GetMaximalPositionAsync(Side side, CancellationToken cancellationToken);

        Task<bool> IsDecoupledAsync(Side side, CancellationToken cancellationToken);

        Task<bool> IsSupportedAsync(Side side, ProgramId programId, CancellationToken cancellationToken);

        Task<bool> WriteAsync(ITinnitusVolume tinnitusVolume, CancellationToken cancellationToken, ReceiverSide receiverSide);
    }
}

namespace RENBEVIA.Foundation.Audio.Abstractions.Exception
{
    /// <summary>
    /// A write was refused because the hearing aid is playing a tone.
    /// </summary>
    public class ToneStatusException : AppBaseException
    {
        public ToneStatusException(string message)
            : base(message)
        {
        }
    }
}
