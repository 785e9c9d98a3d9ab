/*
 * Handles the CROS volume as a slider position on top of the stored-position base. It gives the
 * base its conversions (FromSlider, SliderValue) and the program field that holds the position
 * (Stored, Store). When a side is connected, its availability comes from the device over Bluetooth
 * and is copied into the current program, so the cached flags can answer while that side is not
 * connected. WriteAsync uses this availability to choose which sides receive the write.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using RENBEVIA.Foundation.Bluetooth.Abstractions;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
using RENBEVIA.Foundation.Shared.Abstractions.Contracts;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using SELLATIX.Apps.Component.RemoteControl.Contracts;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;
using SELLATIX.Apps.Component.RemoteControl.Enums;
using SELLATIX.Apps.Component.RemoteControl.Models;

namespace SELLATIX.Apps.Component.RemoteControl.Services
{
    /// <summary>
    /// The volume of the sound a CROS transmitter sends to a hearing aid. The current program
    /// keeps the volume (<see cref="Program.CrossVcValue"/>) and, per side, whether it offers it.
    /// </summary>
    internal class CrosVolumeService : StoredPositionService<ICrosVolume, CrosVolumeChangedArgs>, ICrosVolumeService
    {
        private const int DEFAULT_VALUE = 4;
        private readonly ICrosVolumeProvider _crosVolumeProvider;

        public CrosVolumeService(IHearingSystemProvider hearingSystemProvider, IProgramService programService, ICrosVolumeProvider crosVolumeProvider, ILogger<CrosVolumeService> logger)
            : base(hearingSystemProvider, programService, logger)
        {
            _crosVolumeProvider = crosVolumeProvider;
        }

        public override int DefaultValue => DEFAULT_VALUE;

        /// <summary>
        /// A side whose current program takes a CROS signal is a CROS fitting when it has no
        /// volume of its own, a BiCROS fitting (it also amplifies its own microphones) when it has.
        /// </summary>
        public async Task<HiType> GetHiType(Side side)
        {
            var programId = await ProgramService.GetCurrentProgramIdAsync(side);
            // A side whose current program does not support CROS volume is Normal, whatever else
            // that program offers.
            if (!await IsSupportedAsync(programId, side, CancellationToken.None))
            {
                return HiType.Normal;
            }

            return await BleHearingSystem.Volume().IsSupportedAsync(side, programId, CancellationToken.None) ? HiType.BiCros : HiType.Cros;
        }

        public Task<ICrosVolume> GetAsync(Side side, CancellationToken cancellationToken) => ReadAsync(side, cancellationToken);

        public Task<int> GetMaximumPositionAsync(Side side, CancellationToken cancellationToken) => ReadMaximumAsync(side, cancellationToken);

        public async Task<bool> IsAvailableAsync(Side side, CancellationToken cancellationToken)
        {
            // The current program is read before the connection check because both paths below use
            // it.
            var currentProgram = await ProgramService.GetCurrentProgram();
            if (!HearingSystemProvider.BluetoothConnected(side))
            {
                // The offline answer comes from the current program's cached flags. A null
                // program, or a side other than Left or Right, gives false.
                return currentProgram != null && (side == Side.Left ? currentProgram.CrosVcAvailableLeft : side == Side.Right && currentProgram.CrosVcAvailableRight);
            }

            // When the side is connected, the device answer replaces that side's cached flag. The
            // program is then saved through UpdatePrograms so the offline path returns the new
            // value later.
            var isAvailable = await IsSupportedAsync(await ProgramService.GetCurrentProgramIdAsync(side, cancellationToken), side, cancellationToken);
            if (currentProgram != null)
            {
                if (side == Side.Left)
                {
                    currentProgram.CrosVcAvailableLeft = isAvailable;
                }
                else
                {
                    currentProgram.CrosVcAvailableRight = isAvailable;
                }

                ProgramService.UpdatePrograms(currentProgram);
            }

            return isAvailable;
        }

        /// <summary>
        /// Writes the sides that take the CROS signal; false when none does.
        /// </summary>
        public async Task<bool> WriteAsync(int sliderValue, CancellationToken cancellationToken)
        {
            var crosSides = new List<Side>();
            // Sides are checked one after another, and each connected side costs a program read
            // and a support query.
            foreach (var side in HearingSystemProvider.Sides)
            {
                if (await IsAvailableAsync(side, cancellationToken))
                {
                    crosSides.Add(side);
                }
            }

            if (crosSides.Count == 0)
            {
                return false;
            }

            // One CROS side gets a write to that side only; two sides get Both. For example, Left
            // alone gives the left receiver side, while Left and Right give Both.
            var receiverSide = crosSides.Count == 1 ? crosSides[0].ToReceiverSide() : ReceiverSide.Both;
            // The crosVolumeProvider converts the slider value into a device value before the
            // write.
            return await WriteAsync(FromSlider(sliderValue), receiverSide, cancellationToken);
        }

        protected override IPositionFeature<ICrosVolume, CrosVolumeChangedArgs> Feature(IHearingSystem hearingSystem) => hearingSystem.CrosVolume();

        protected override ICrosVolume FromSlider(int sliderValue) => _crosVolumeProvider.FromSlider(sliderValue);

        protected override int? SliderValue(ICrosVolume value) => value.SliderValue;

        protected override int Stored(Program program) => program.CrossVcValue;

        protected override void Store(Program program, int sliderValue) => program.CrossVcValue = sliderValue;
    }
}
