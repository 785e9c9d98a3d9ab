/*
 * Reads and writes hearing-system volume per side. It uses the BLE system when that side is
 * Bluetooth-connected, otherwise the ARC system when AcousticAvailable is true, and otherwise
 * throws HearingSystemNotAvailableException. Slider values are also cached in the current
 * program's VcValueLeft and VcValueRight through the program service. GetAsync falls back to that
 * cache for sides that are not connected, while successful writes, BLE volume events and user
 * program changes all update it. The constructor subscribes to provider and program events and
 * moves the BLE Changed handler whenever the Bluetooth hearing system is replaced.
 */
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using SELLATIX.Apps.Component.RemoteControl.Contracts;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;
using SELLATIX.Apps.Component.RemoteControl.Exceptions;
using SELLATIX.Apps.Component.RemoteControl.Models;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
using RENBEVIA.Foundation.Shared.Abstractions;
using RENBEVIA.Foundation.Shared.Abstractions.Contracts;
using RENBEVIA.Foundation.Shared.Abstractions.Models;

namespace SELLATIX.Apps.Component.RemoteControl.Services
{
    using global::Component.Contracts.Models;
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using RENBEVIA.Foundation.Acoustic.Abstractions;
    using RENBEVIA.Foundation.Bluetooth.Abstractions;
    using RENBEVIA.Foundation.General;
    using RENBEVIA.Foundation.Shared.Abstractions;
    using RENBEVIA.Foundation.Shared.Abstractions.Contracts;
    using RENBEVIA.Foundation.Shared.Abstractions.Models;

    internal class VolumeService : BaseService, IVolumeService
    {
        /// <summary>
        /// Slider position used when no real value exists: there is no current program, the side is
        /// neither Left nor Right, or the user changed program while the master side was not
        /// Bluetooth-connected.
        /// </summary>
        private const int DEFAULT_VALUE = 8;

        public int DefaultValue => DEFAULT_VALUE;

        private readonly IProgramService _programService;

        private readonly IVolumeProvider _volumeProvider;

        private readonly INotifyVolumeChangedService _notifyVolumeChangedService;

        public VolumeService(
            IHearingSystemProvider hearingSystemProvider,
            ILogger<VolumeService> logger,
            IProgramService programService,
            IVolumeProvider volumeProvider,
            INotifyVolumeChangedService notifyVolumeChangedService)
            : base(hearingSystemProvider, logger)
        {
            this._programService = programService;
            this._volumeProvider = volumeProvider;
            this._notifyVolumeChangedService = notifyVolumeChangedService;
            // Subscribes during construction, so the handlers are live as soon as the service
            // exists.
            this.RegisterToEvents();
        }

        /// <summary>
        /// The order of the checks matters. A Bluetooth-capable setup whose side is not connected
        /// asks the ARC decoupled check, which returns false instead of throwing when ARC is
        /// unavailable. The ARC CanAdjust call runs only when Bluetooth is unavailable and the side
        /// is not connected. The exception is thrown only when that also holds with no acoustic
        /// system.
        /// </summary>
        public async Task<bool> CanAdjustIndependentlyAsync(Side side, CancellationToken cancellationToken)
        {
            if (HearingSystemProvider.BluetoothAvailable && !HearingSystemProvider.BluetoothConnected(side))
            {
                var result = await IsArcHearingSystemDecoupledAsync(side, cancellationToken);
                Logger.LogInformation($"CanAdjustIndependentlyAsync, Is a ble setup but not connected, " +
                    $"is coupled or decoupled in ARC mode., Can Adjust {result}");
                return result;
            }
            else if (HearingSystemProvider.BluetoothConnected(side))
            {
                var result = await BleHearingSystem.Volume().CanAdjustIndependentlyAsync(side, cancellationToken);
                Logger.LogInformation($"CanAdjustIndependentlyAsync for BLE, Side {side} Can adjust {result}");
                return result;
            }
            else if (HearingSystemProvider.AcousticAvailable)
            {
                var result = await ArcHearingSystem.Volume().CanAdjustIndependentlyAsync(side, cancellationToken);
                Logger.LogInformation($"CanAdjustIndependentlyAsync for Arc, Side {side} Can adjust {result}");
                return result;
            }
            else
            {
                throw new HearingSystemNotAvailableException("Hearing system not available");
            }
        }

        /// <summary>
        /// Only the BLE path reads the device, and it also refreshes that side's cache. Otherwise
        /// the value comes from the current program's cached fields, never from ARC, so this method
        /// itself throws no HearingSystemNotAvailableException.
        /// </summary>
        public async Task<IVolume> GetAsync(Side side, CancellationToken cancellationToken)
        {
            if (HearingSystemProvider.BluetoothConnected(side))
            {
                var volume = await BleHearingSystem.Volume().GetAsync(side, cancellationToken);
                await UpdateVolumeInStorageAsync(volume, side.ToReceiverSide());
                Logger.LogInformation($"GetAsync for BLE| Side {side}, value {volume?.SliderValue}.");
                return volume;
            }

            var currentProgram = await _programService.GetCurrentProgram();

            if (currentProgram is null)
            {
                Logger.LogInformation("Cannot get volume from data base, as no program was found.");
                return _volumeProvider.FromSlider(DefaultValue);
            }

            // Left reads the left cache and Right the right one; any other side falls back to
            // DEFAULT_VALUE.
            var value = side == Side.Left ? currentProgram.VcValueLeft :
                        side == Side.Right ? currentProgram.VcValueRight :
                        DefaultValue;

            Logger.LogInformation($"GetAsync | Side {side}, cached value {value}.");

            return _volumeProvider.FromSlider(value);
        }

        public async Task<int> GetMaximalPositionAsync(Side side, CancellationToken cancellationToken)
        {
            if (HearingSystemProvider.BluetoothConnected(side))
            {
                var result = await BleHearingSystem.Volume().GetMaximalPositionAsync(side, cancellationToken);
                Logger.LogInformation($"GetMaximalPositionAsync() called for Side {side}," +
                    $"For BLE Maximum Position as {result}");
                return result;
            }
            else if (HearingSystemProvider.AcousticAvailable)
            {
                var result = await ArcHearingSystem.Volume().GetMaximalPositionAsync(side, cancellationToken);
                Logger.LogInformation($"GetMaximalPositionAsync() called for Side {side}," +
                    $"For ARC Maximum Position as {result}");
                return result;
            }

            else
            {
                throw new HearingSystemNotAvailableException("Hearing system not available");
            }
        }

        public async Task<bool> IsAvailableAsync(Side side, CancellationToken cancellationToken)
        {
            // The program id is fetched before the transport is chosen and with default rather
            // than cancellationToken, so cancelling does not interrupt that lookup.
            var programId = await _programService.GetCurrentProgramIdAsync(side, default);
            if (HearingSystemProvider.BluetoothConnected(side))
            {
                var result = await BleHearingSystem.Volume().IsSupportedAsync(side, programId, cancellationToken);
                Logger.LogInformation($"IsAvailableAsync(), for {programId} - {result} in Ble");
                return result;
            }
            else if (HearingSystemProvider.AcousticAvailable)
            {
                var result = await ArcHearingSystem.Volume().IsSupportedAsync(side, programId, cancellationToken);
                Logger.LogInformation($"IsAvailableAsync for {programId} - {result} in arc");
                return result;
            }
            else
            {
                throw new HearingSystemNotAvailableException("Hearing system not available");
            }
        }

        /// <summary>
        /// Converts the slider value once, reads the old volume, then writes. Only when the write
        /// returns true does it update the cache and send a manual change notification. For Both,
        /// BLE writes in one call when every side is connected and ARC when none is, throwing if
        /// ARC is unavailable. With a mix, each side is written separately and the result is true
        /// only if all sides succeed.
        /// </summary>
        public async Task<bool> WriteAsync(
            int sliderValue,
            CancellationToken cancellationToken,
            ReceiverSide receiverSide)
        {
            var volume = _volumeProvider.FromSlider(sliderValue);
            Logger.LogInformation($"WriteAsync called for Side {receiverSide} and volume {volume}.");

            IVolume oldVolume;
            bool result;

            if (receiverSide == ReceiverSide.Both)
            {
                // The old value is taken from the master side only, even though both sides are
                // written; for a side that is not connected, this is the cached value.
                oldVolume = await GetAsync(HearingSystemProvider.MasterSide, cancellationToken);

                // Collected once, so both All checks see the same snapshot. For example, Sides
                // {Left, Right} with states {true, false} match neither check, so Left is written
                // over BLE and Right over ARC. With an empty Sides list, the first All is true and
                // the BLE branch runs.
                var connectedStates = HearingSystemProvider.Sides
                    .Select(side => HearingSystemProvider.BluetoothConnected(side))
                    .ToList();

                if (connectedStates.All(connected => connected))
                {
                    result = await BleHearingSystem.Volume().WriteAsync(volume, cancellationToken, receiverSide);
                    Logger.LogInformation($"WriteAsync(), Writing Volume {volume} "
                                          + $"for Side {receiverSide} in Ble Mode, was {result}");
                }
                else if (connectedStates.All(connected => !connected))
                {
                    if (!HearingSystemProvider.AcousticAvailable)
                    {
                        throw new HearingSystemNotAvailableException("Hearing system not available");
                    }

                    result = await ArcHearingSystem.Volume().WriteAsync(volume, cancellationToken, receiverSide);
                    Logger.LogInformation($"WriteAsync(), Writing Volume {volume} "
                                          + $"for Side {receiverSide} in ARC Mode, was {result}");
                }
                else
                {
                    // Sides are written concurrently. If any side throws, the awaited WhenAll
                    // throws too, and the cache update and notification are skipped.
                    var sideResults = await Task.WhenAll(HearingSystemProvider.Sides
                        .Select(side => WriteAsync(volume, side, cancellationToken))
                        .ToList());
                    result = sideResults.All(written => written);
                }
            }

            else
            {
                oldVolume = await GetAsync(receiverSide.ToSide(), cancellationToken);

                result = await WriteAsync(volume, receiverSide.ToSide(), cancellationToken);
            }

            Logger.LogInformation($"WriteAsync() : Called for with Volume {volume},"
                                  + $"is {result}");

            if (result)
            {
                await UpdateVolumeInStorageAsync(volume, receiverSide);

                NotifyVolumeChange(volume, oldVolume);
            }

            return result;
        }

        /// <summary>
        /// Null volumes or null slider values count as 0. Only a strict increase counts as
        /// Increased: old 8 and new 9 gives Increased, while old 8 and new 8 gives Decreased.
        /// </summary>
        private void NotifyVolumeChange(IVolume volume, IVolume oldVolume)
        {
            var oldValue = oldVolume?.SliderValue ?? 0;
            var newValue = volume?.SliderValue ?? 0;

            var eventArgs = new VolumeChangedEventArgs
            {
                OldValue = oldValue,
                NewValue = newValue,
                Action = oldValue < newValue ? VolumeStatus.Increased : VolumeStatus.Decreased,
                VolumeType = VolumeType.Manual,
            };

            _notifyVolumeChangedService.Notify(this, eventArgs);
        }

        /// <summary>
        /// Returns without change when there is no current program, and a null SliderValue is
        /// stored as 0. Both updates left and right, Left or Right updates only its own field, and
        /// any other receiver side changes neither field while UpdatePrograms still runs. For
        /// example, Right with slider 5 sets only VcValueRight to 5.
        /// </summary>
        private async Task UpdateVolumeInStorageAsync(IVolume volume, ReceiverSide receiverSide)
        {
            var currentProgram = await _programService.GetCurrentProgram();
            if (currentProgram is null)
            {
                Logger.LogInformation("Cannot store volume to data base, as no program was found.");
                return;
            }

            var sliderValue = volume.SliderValue;

            if (receiverSide == ReceiverSide.Both || receiverSide == ReceiverSide.Left)
            {
                currentProgram.VcValueLeft = sliderValue ?? 0;
                Logger.LogInformation($"Left Volume for Program Id {currentProgram.ProgramID} " +
                    $"stored data base: {sliderValue ?? 0}");
            }

            if (receiverSide == ReceiverSide.Both || receiverSide == ReceiverSide.Right)
            {
                currentProgram.VcValueRight = sliderValue ?? 0;
                Logger.LogInformation($"Right Volume for Program Id {currentProgram.ProgramID} " +
                    $"stored data base: {sliderValue ?? 0}");
            }

            _programService.UpdatePrograms(currentProgram);
        }

        private async Task<bool> WriteAsync(IVolume volume, Side side, CancellationToken cancellationToken)
        {
            if (HearingSystemProvider.BluetoothConnected(side))
            {
                var result = await BleHearingSystem.Volume().WriteAsync(volume, cancellationToken, side.ToReceiverSide());
                Logger.LogInformation($"WriteAsync(), Writing Volume {volume} for Side {side} in BLE Mode,"
                                      + $"was {result}");
                return result;
            }
            else if (HearingSystemProvider.AcousticAvailable)
            {
                var result = await ArcHearingSystem.Volume().WriteAsync(volume, cancellationToken, side.ToReceiverSide());
                Logger.LogInformation($"WriteAsync(), Writing Volume {volume} for Side {side} in ARC Mode,"
                    + $"was {result}");
                return result;
            }
            else
            {
                throw new HearingSystemNotAvailableException("Hearing system not available");
            }
        }

        /// <summary>
        /// Returns false rather than throwing when ARC is unavailable, so a disconnected Bluetooth
        /// side then counts as not independently adjustable.
        /// </summary>
        private async Task<bool> IsArcHearingSystemDecoupledAsync(Side side, CancellationToken cancellationToken)
        {
            if (HearingSystemProvider.AcousticAvailable)
            {
                var result = await ArcHearingSystem.Volume().IsDecoupledAsync(side, cancellationToken);
                Logger.LogInformation($"IsArcHearingSystemDecoupledAsync called for Side {side}," +
                    $"is Decoupled {result}");
                return result;
            }

            return false;
        }

        /// <summary>
        /// The BLE Changed handler is attached now only when Bluetooth is available; otherwise it
        /// waits for BleHearingSystemChanged.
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

        /// <summary>
        /// Moves the OnVolumeChanged subscription from the old BLE system to the new one; when the
        /// new one is null, it only unsubscribes. RegisterBluetoothEvents reads BleHearingSystem
        /// rather than args.NewHearingSystem, so it relies on that property already returning the
        /// new system.
        /// </summary>
        private void OnBleHearingSystemChanged(object sender, global::Component.HearingAidConnection.Abstractions.BleHearingSystemChangedEventArgs args)
        {
            Logger.LogInformation("OnBleHearingSystemChanged() : Hearing system changed to " + args.NewHearingSystem?.ToString());

            if (args.NewHearingSystem is null)
            {
                UnRegisterBluetoothEvents(args.OldHearingSystem);
                return;
            }

            if (args.OldHearingSystem != null)
            {
                UnRegisterBluetoothEvents(args.OldHearingSystem);
            }

            RegisterBluetoothEvents();
        }

        private void RegisterBluetoothEvents()
        {
            BleHearingSystem.Volume().Changed += OnVolumeChanged;
        }

        private void UnRegisterBluetoothEvents(RENBEVIA.Foundation.Bluetooth.Abstractions.IHearingSystem bleHearingSystem)
        {
            bleHearingSystem.Volume().Changed -= OnVolumeChanged;
        }

        /// <summary>
        /// This async void handler catches only AppBaseException. Device-side changes refresh the
        /// cache but are not forwarded to the notify service.
        /// </summary>
        private async void OnVolumeChanged(object sender, VolumeChangedArgs e)
        {
            Logger.LogInformation($"{e.Side} Volume changed to {e.Volume.SliderValue}.");
            try
            {
                await UpdateVolumeInStorageAsync(e.Volume, e.Side.ToReceiverSide());
            }
            catch (AppBaseException ex)
            {
                Logger.LogError(ex, " AppBaseException at OnVolumeChanged()");
            }
        }

        /// <summary>
        /// With a Bluetooth-connected master side, it returns early. Otherwise it resets each
        /// side's cached value in whatever GetCurrentProgram returns at that moment to
        /// DEFAULT_VALUE.
        /// </summary>
        private async void OnProgramChangedByUser(object sender, ProgramInfoChangedArgs e)
        {
            if (HearingSystemProvider.BluetoothConnected(HearingSystemProvider.MasterSide))
            {
                return;
            }

            Logger.LogInformation($"OnProgramChangedByUser(), Program changed to {e.ProgramId}");

            var volume = _volumeProvider.FromSlider(DefaultValue);

            // Each side is stored in its own call, so UpdatePrograms runs once per side, and a
            // failure on one side is logged before the loop moves to the next.
            foreach (var side in HearingSystemProvider.Sides)
            {
                try
                {
                    await UpdateVolumeInStorageAsync(volume, side.ToReceiverSide());
                }
                catch (AppBaseException ex)
                {
                    Logger.LogError(ex, " AppBaseException at OnProgramChangedByUser()");
                }
            }
        }
    }
}
