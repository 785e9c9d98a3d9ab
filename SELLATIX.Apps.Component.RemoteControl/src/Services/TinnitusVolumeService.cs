/*
 * Reads and writes a tinnitus volume for each side of a hearing system, using the Bluetooth link
 * when that side is connected and the acoustic channel otherwise, and throwing
 * HearingSystemNotAvailableException when neither exists. Reads without a Bluetooth connection do
 * not query the device; they return the slider value stored on the current program. Bluetooth
 * reads, successful writes and device change events all go through UpdateTinnitusInStorageAsync,
 * which copies the slider value into the current program and hands it back to the program service.
 * The constructor subscribes to connection, volume and program events, and the volume handler is
 * moved whenever the Bluetooth hearing system is replaced.
 */
using Microsoft.Extensions.Logging;
using SELLATIX.Apps.Component.RemoteControl.Contracts;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;
using SELLATIX.Apps.Component.RemoteControl.Exceptions;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RENBEVIA.Foundation.Bluetooth.Abstractions;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
using RENBEVIA.Foundation.General;
using RENBEVIA.Foundation.Shared.Abstractions.Contracts;
using RENBEVIA.Foundation.Shared.Abstractions.Models;

namespace SELLATIX.Apps.Component.RemoteControl.Services
{
    internal class TinnitusVolumeService : BaseService, ITinnitusVolumeService
    {
        /// <summary>
        /// Supplies the current program that storage reads from and writes to, the program list
        /// used by IsSupportedInAnyProgram, and the ProgramChangedByUser event.
        /// </summary>
        private readonly IProgramService _programService;
        /// <summary>
        /// Turns slider positions into ITinnitusVolume objects for every value taken from storage
        /// or from the default.
        /// </summary>
        private readonly ITinnitusVolumeProvider _tinnitusVolumeProvider;
        /// <summary>
        /// Slider position used when there is no current program, when the side is neither Left nor
        /// Right, and after a program change made without Bluetooth.
        /// </summary>
        private const int DEFAULT_VALUE = 7;
        public int DefaultValue => DEFAULT_VALUE;

        /// <summary>
        /// Subscriptions happen during construction, so the handlers are live as soon as the
        /// instance exists. The Bluetooth volume handler is attached only if Bluetooth is available
        /// at this point; systems that appear later get it through OnBleHearingSystemChanged.
        /// </summary>
        public TinnitusVolumeService(
            IHearingSystemProvider hearingSystemProvider,
            IProgramService programService,
            ILogger<TinnitusVolumeService> logger,
            ITinnitusVolumeProvider tinnitusVolumeProvider)
            : base(hearingSystemProvider, logger)
        {
            _programService = programService;
            _tinnitusVolumeProvider = tinnitusVolumeProvider;
            RegisterToEvents();
        }

        /// <summary>
        /// With Bluetooth the value comes from the aid and is copied into storage for that side, so
        /// a later read without Bluetooth returns it.
        /// </summary>
        public async Task<ITinnitusVolume> GetAsync(Side side, CancellationToken cancellationToken)
        {
            // Get value from aid if connected.
            if (HearingSystemProvider.BluetoothConnected(side))
            {
                var tinnitus = await BleHearingSystem.Tinnitus().GetAsync(side, cancellationToken);

                await UpdateTinnitusInStorageAsync(tinnitus, side.ToReceiverSide());
                Logger.LogInformation($"GetAsync called for Side {side}, with value {tinnitus} for BLE.");

                return tinnitus;
            }

            // Get value from DB.
            var currentProgram = await _programService.GetCurrentProgram();
            // Without a current program the caller still gets a volume, built from slider position
            // 7, rather than an exception.
            if (currentProgram is null)
            {
                string message = $"Cannot get tinnitus volume from data base, as no program was found.";
                Logger.LogInformation(message);
                return _tinnitusVolumeProvider.FromSlider(DefaultValue);
            }

            // Example: Side.Left with TinnitusValueLeft of 4 gives FromSlider(4); Side.Unknown
            // gives FromSlider(7).
            var sliderValue = side switch
            {
                Side.Left => currentProgram.TinnitusValueLeft,
                Side.Right => currentProgram.TinnitusValueRight,
                Side.Unknown => DefaultValue,
                _ => DefaultValue
            };
            Logger.LogInformation($"GetAsync called for Side {side}, with value {sliderValue}.");
            return _tinnitusVolumeProvider.FromSlider(sliderValue);
        }

        /// <summary>
        /// The maximum position is queried from the device each time, Bluetooth first, then
        /// acoustic. Nothing is read from or written to storage.
        /// </summary>
        public async Task<int> GetMaximalPositionAsync(Side side, CancellationToken cancellationToken)
        {
            if (HearingSystemProvider.BluetoothConnected(side))
            {
                var maxPos = await BleHearingSystem.Tinnitus().GetMaximalPositionAsync(side, cancellationToken);
                Logger.LogInformation($"GetMaximalPositionAsync() called for Side {side}," +
                    $"For BLE Maximum Position as {maxPos}");
                return maxPos;
            }
            if (HearingSystemProvider.AcousticAvailable)
            {
                var maxPos = await ArcHearingSystem.Tinnitus().GetMaximalPositionAsync(side, cancellationToken);
                Logger.LogInformation($"GetMaximalPositionAsync() called for Side {side}," +
                    $"For ARC Maximum Position as {maxPos}");
                return maxPos;
            }
            throw new HearingSystemNotAvailableException($"{nameof(GetMaximalPositionAsync)}: No hearing system available");
        }

        /// <summary>
        /// Checks if tinnitus is supported based on the active program.
        /// </summary>
        /// <returns>True if supported for device that is connected.</returns>
        public async Task<bool> IsSupportedAsync(Side side, CancellationToken cancellationToken)
        {
            // The program id is resolved for the given side first, and the private overload then
            // picks the channel.
            var programId = await _programService.GetCurrentProgramIdAsync(side);
            return await IsSupportedAsync(programId, side, cancellationToken);
        }

        /// <summary>
        /// Programs are checked one after another, in the order the service lists them, and the
        /// loop stops at the first one reported as supported. An empty program list returns false.
        /// If no channel is available, the overload's exception ends the loop.
        /// </summary>
        public async Task<bool> IsSupportedInAnyProgram(Side side, CancellationToken cancellationToken)
        {
            var programIds = _programService.Programs;

            foreach (var prog in programIds)
            {
                // ProgramID is converted through byte to the ProgramId type that the private
                // IsSupportedAsync expects.
                var programId = (ProgramId)(byte)prog.Program.ProgramID;
                var sideRet = await IsSupportedAsync(programId, side, cancellationToken);
                if (sideRet)
                {
                    Logger.LogInformation($"{nameof(IsSupportedInAnyProgram)}(), Side {side}," +
                        $" programId {programId}, Supported");
                    return (true);
                }
            }
            Logger.LogInformation($"{nameof(IsSupportedInAnyProgram)}(), Side {side}, Not Supported ");
            return (false);
        }

        /// <summary>
        /// Same channel order as the other queries: Bluetooth, then acoustic, else an exception.
        /// </summary>
        public async Task<bool> IsDecoupledAsync(Side side, CancellationToken cancellationToken)
        {
            if (HearingSystemProvider.BluetoothConnected(side))
            {
                var retVal = await BleHearingSystem.Tinnitus().IsDecoupledAsync(side, cancellationToken);
                Logger.LogInformation($"{nameof(IsDecoupledAsync)}() for BLE | Side {side}, result {retVal}");
                return retVal;
            }

            if (HearingSystemProvider.AcousticAvailable)
            {
                var retVal = await ArcHearingSystem.Tinnitus().IsDecoupledAsync(side, cancellationToken);
                Logger.LogInformation($"{nameof(IsDecoupledAsync)}() for Arc | Side {side}, result {retVal}");
                return retVal;
            }

            throw new HearingSystemNotAvailableException($"{nameof(IsDecoupledAsync)}: No hearing system available");
        }

        /// <summary>
        /// A single side is handed to the private per-side overload. For Both, the channel depends
        /// on how many sides are on Bluetooth. The stored value changes only when the write reports
        /// success.
        /// </summary>
        public async Task<bool> WriteAsync(ITinnitusVolume tinnitusVolume, CancellationToken cancellationToken, ReceiverSide receiverSide)
        {
            Logger.LogInformation($"WriteAsync called for Side {receiverSide} and volume {tinnitusVolume}.");
            bool allSidesWritten;

            if (receiverSide != ReceiverSide.Both)
            {
                allSidesWritten = await WriteAsync(tinnitusVolume, receiverSide.ToSide(), cancellationToken);
            }
            else
            {
                // One connection flag per side. If Sides is empty, All returns true, so the
                // Bluetooth branch is taken.
                var bothConnected = HearingSystemProvider.Sides.Select(side => HearingSystemProvider.BluetoothConnected(side)).ToList();

                // Write over BLE
                if (bothConnected.All(x => x == true))
                {
                    // Every side is on Bluetooth, so one Bluetooth call writes both sides
                    // together.
                    allSidesWritten = await BleHearingSystem.Tinnitus().WriteAsync(tinnitusVolume, cancellationToken, receiverSide);
                    Logger.LogInformation($"Writing tinnitus value {tinnitusVolume} to " +
                        $"{receiverSide} via Ble.");
                }
                // Write over Arc
                else if (bothConnected.All(x => x == false))
                {
                    // No side is on Bluetooth, so both sides go in one acoustic call if that
                    // channel exists.
                    if (HearingSystemProvider.AcousticAvailable)
                    {
                        allSidesWritten = await ArcHearingSystem.Tinnitus().WriteAsync(tinnitusVolume, cancellationToken, receiverSide);
                        Logger.LogInformation($"Writing tinnitus value {tinnitusVolume} to " +
                            $"{receiverSide} acoustically.");
                    }
                    else
                    {
                        throw new HearingSystemNotAvailableException("Hearing system not available");
                    }
                }
                // Mixed
                else
                {
                    // Mixed case: each side is written concurrently and picks its own channel.
                    // Example: left on Bluetooth, right not, with acoustic available, gives one
                    // Bluetooth write and one acoustic write. If either throws, WhenAll rethrows
                    // and nothing is stored. The result is true only if both writes return true.
                    var allSidesWrittenResults = await Task.WhenAll(HearingSystemProvider.Sides.Select(side => WriteAsync(tinnitusVolume, side, cancellationToken)).ToList());
                    allSidesWritten = allSidesWrittenResults.All(x => x == true);
                }

                // Update value in database.
            }
            if (allSidesWritten)
            {
                // The receiverSide passed in is stored unchanged, so Both updates the left and
                // right values of the current program.
                await UpdateTinnitusInStorageAsync(tinnitusVolume, receiverSide);
            }
            return allSidesWritten;
        }

        /// <summary>
        /// Per-side write: Bluetooth if that side is connected, otherwise acoustic, otherwise an
        /// exception. Every write goes through here unless all sides share one channel.
        /// </summary>
        private async Task<bool> WriteAsync(ITinnitusVolume tinnitusVolume, Side side, CancellationToken cancellationToken)
        {
            if (HearingSystemProvider.BluetoothConnected(side))
            {
                bool sideWritten = await BleHearingSystem.Tinnitus().WriteAsync(tinnitusVolume, cancellationToken, side.ToReceiverSide());
                var message = $"Writing tinnitus value {tinnitusVolume} to {side} via Ble.";
                Logger.LogInformation(message);
                return sideWritten;
            }

            if (HearingSystemProvider.AcousticAvailable)
            {
                var sideWritten = await ArcHearingSystem.Tinnitus().WriteAsync(tinnitusVolume, cancellationToken, side.ToReceiverSide());
                var message = $"Writing tinnitus value {tinnitusVolume} to {side} acoustically.";
                Logger.LogInformation(message);
                return sideWritten;
            }

            throw new HearingSystemNotAvailableException($"{nameof(WriteAsync)}: No communication channel available");
        }

        /// <summary>
        /// Support is checked for one program on one side, through the same channel order as the
        /// other queries.
        /// </summary>
        private async Task<bool> IsSupportedAsync(ProgramId programId, Side side, CancellationToken cancellationToken)
        {
            if (HearingSystemProvider.BluetoothConnected(side))
            {
                var supported = await BleHearingSystem.Tinnitus().IsSupportedAsync(side, programId, cancellationToken);
                Logger.LogInformation($"IsTinnitusSupported for {programId} - {supported} in Ble");
                return supported;
            }

            if (HearingSystemProvider.AcousticAvailable)
            {
                var supported = await ArcHearingSystem.Tinnitus().IsSupportedAsync(side, programId, cancellationToken);
                Logger.LogInformation($"IsTinnitusSupported for {programId} - {supported} in arc");
                return supported;
            }

            throw new HearingSystemNotAvailableException("IsAvailableAsync: No hearing system available");
        }

        #region Event handling
        /// <summary>
        /// The device change handler is attached only when Bluetooth is available now. The
        /// system-changed and program-changed handlers are attached in every case.
        /// </summary>
        private void RegisterToEvents()
        {
            if (HearingSystemProvider.BluetoothAvailable)
            {
                RegisterBluetoothEvents();
            }

            HearingSystemProvider.BleHearingSystemChanged += OnBleHearingSystemChanged;

            _programService.ProgramChangedByUser += OnProgramChangedByUser;
        }

        private void RegisterBluetoothEvents()
        {
            // Attaches to the hearing system current at call time, which after a change is the new
            // one.
            BleHearingSystem.Tinnitus().Changed += OnTinnitusVolumeChanged;
        }

        private void UnRegisterBluetoothEvents(IHearingSystem bleHearingSystem)
        {
            bleHearingSystem.Tinnitus().Changed -= OnTinnitusVolumeChanged;
        }

        /// <summary>
        /// The handler is taken off the old system, so volume changes reported by a replaced system
        /// no longer reach storage.
        /// </summary>
        private void OnBleHearingSystemChanged(object sender, global::Component.HearingAidConnection.Abstractions.BleHearingSystemChangedEventArgs args)
        {
            Logger.LogInformation($"OnBleHearingSystemChanged() : Hearing system changed to {args.NewHearingSystem}");

            // When the system goes away, only the detach is done, because there is no new system
            // to attach to.
            if (args.NewHearingSystem is null)
            {
                UnRegisterBluetoothEvents(args.OldHearingSystem);
                return;
            }

            if (args.OldHearingSystem != null)
            {
                UnRegisterBluetoothEvents(args.OldHearingSystem);
            }

            // A new system gets the handler attached again, after it is taken off the old system.
            RegisterBluetoothEvents();
        }

        /// <summary>
        /// Each change the aid reports is mirrored into the current program for that side. Since
        /// the handler is async void, the raiser cannot await it, so AppBaseException from storage
        /// is logged here.
        /// </summary>
        private async void OnTinnitusVolumeChanged(object sender, TinnitusVolumeChangedArgs e)
        {
            Logger.LogInformation($"{e.Side} tinnitus Volume changed to {e.TinnitusVolume}.");

            try
            {
                await UpdateTinnitusInStorageAsync(e.TinnitusVolume, e.Side.ToReceiverSide());
            }
            catch (AppBaseException ex)
            {
                Logger.LogError(ex, " AppBaseException at OnTinnitusVolumeChanged()");
            }
        }

        /// <summary>
        /// Acts only when the master side is not on Bluetooth. In that case it writes slider
        /// position 7 for every side into whatever program the service returns as current.
        /// </summary>
        private async void OnProgramChangedByUser(object? sender, ProgramInfoChangedArgs e)
        {
            // Update value in database if connected via arc.
            if (HearingSystemProvider.BluetoothConnected(HearingSystemProvider.MasterSide))
            {
                return;
            }

            Logger.LogInformation($"OnProgramChangedByUser() : Program changed to {e.ProgramId}");
            //NOTE: a default value is set until a request for the current tinnitus volume level is possible.
            ITinnitusVolume tinnitus = _tinnitusVolumeProvider.FromSlider(DefaultValue);
            foreach (var side in HearingSystemProvider.Sides)
            {
                // Each side is stored in its own try, so a failure on one side still lets the next
                // side be stored.
                try
                {
                    await UpdateTinnitusInStorageAsync(tinnitus, side.ToReceiverSide());
                }
                catch (AppBaseException ex)
                {
                    Logger.LogError(ex, " AppBaseException at OnProgramChangedByUser()");
                }
            }
        }

        /// <summary>
        /// Both value fields are written on the same program object before a single UpdatePrograms
        /// call.
        /// </summary>
        private async Task UpdateTinnitusInStorageAsync(ITinnitusVolume volume, ReceiverSide receiverSide)
        {
            var currentProgram = await _programService.GetCurrentProgram();
            if (currentProgram is null)
            {
                // No current program means nothing is stored and no exception is thrown. Callers
                // such as WriteAsync still return their result.
                Logger.LogInformation($"Cannot store tinnitus volume to data base, as no program was found.");
                return;
            }
            // A null SliderValue is stored as 0, since default for int is 0.
            int? sliderValue = volume.SliderValue;

            // Left and Both update the left value. Right and Both update the right value. Any
            // other ReceiverSide changes neither value but still calls UpdatePrograms.
            if (receiverSide == ReceiverSide.Both || receiverSide == ReceiverSide.Left)
            {
                int tinnitusValue = sliderValue ?? default;
                currentProgram.TinnitusValueLeft = tinnitusValue;
                Logger.LogInformation($"Left tinnitus Volume for Program Id {currentProgram.ProgramID} " +
                    $"stored data base: {tinnitusValue}");
            }

            if (receiverSide == ReceiverSide.Both || receiverSide == ReceiverSide.Right)
            {
                int tinnitusValue = sliderValue ?? default;
                currentProgram.TinnitusValueRight = tinnitusValue;
                Logger.LogInformation($"Right tinnitus Volume for Program Id {currentProgram.ProgramID} " +
                    $"stored data base: {tinnitusValue}");
            }

            _programService.UpdatePrograms(currentProgram);
        }
        #endregion
    }
}
