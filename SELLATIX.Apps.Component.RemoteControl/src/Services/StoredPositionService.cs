/*
 * Shares the read, write and storage logic for slider positions that travel only over Bluetooth.
 * Subclasses supply the feature, the conversion between value and slider position, and the program
 * field that keeps the position. Reads and successful writes over Bluetooth save the position into
 * the master side's current program row, and reads without a connection rebuild the value from
 * that row or from DefaultValue.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using RENBEVIA.Foundation.Bluetooth.Abstractions;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using SELLATIX.Apps.Component.RemoteControl.Contracts;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;
using SELLATIX.Apps.Component.RemoteControl.Models;

namespace SELLATIX.Apps.Component.RemoteControl.Services
{
    /// <summary>
    /// A slider position that only the Bluetooth link reaches (sound balance, CROS volume). Its
    /// value is kept in the current program after each read and write over Bluetooth; without a
    /// connection the kept value is read.
    /// </summary>
    internal abstract class StoredPositionService<TValue, TArgs> : BaseService
    {
        protected StoredPositionService(IHearingSystemProvider hearingSystemProvider, IProgramService programService, ILogger logger)
            : base(hearingSystemProvider, logger)
        {
            ProgramService = programService;
        }

        /// <summary>
        /// Slider position used when nothing is connected and the host has no row for the current
        /// program.
        /// </summary>
        public abstract int DefaultValue { get; }

        protected IProgramService ProgramService { get; }

        protected async Task<TValue> ReadAsync(Side side, CancellationToken cancellationToken)
        {
            if (HearingSystemProvider.BluetoothConnected(side))
            {
                // A fresh Bluetooth read also refreshes the stored position, so the fallback below
                // shows the last value seen.
                var value = await Feature(BleHearingSystem).GetAsync(side, cancellationToken);
                await StoreAsync(value);
                return value;
            }

            // The program row comes from the master side, whatever side was asked. Example: side
            // not connected and the row holds 7, so FromSlider(7) is returned; no row gives
            // FromSlider(DefaultValue).
            var currentProgram = await ProgramService.GetCurrentProgram();
            Logger.LogInformation($"ReadAsync(), {side} not connected, stored value of program {currentProgram?.ProgramID}.");
            return FromSlider(currentProgram is null ? DefaultValue : Stored(currentProgram));
        }

        protected Task<int> ReadMaximumAsync(Side side, CancellationToken cancellationToken)
        {
            EnsureBluetoothConnected(side);
            return Feature(BleHearingSystem).GetMaximalPositionAsync(side, cancellationToken);
        }

        protected Task<bool> IsSupportedAsync(ProgramId programId, Side side, CancellationToken cancellationToken)
        {
            return IsSupportedOverBluetoothAsync(Feature, programId, side, cancellationToken);
        }

        /// <summary>
        /// Writes the sides <paramref name="receiverSide"/> names; each has to be connected over
        /// Bluetooth.
        /// </summary>
        protected async Task<bool> WriteAsync(TValue value, ReceiverSide receiverSide, CancellationToken cancellationToken)
        {
            // Both expands to every side the provider lists; any other value is a single side.
            var sides = receiverSide == ReceiverSide.Both ? HearingSystemProvider.Sides.ToList() : new[] { receiverSide.ToSide() }.ToList();
            // All sides are checked before anything is written.
            sides.ForEach(EnsureBluetoothConnected);
            var isWritten = await Feature(BleHearingSystem).WriteAsync(value, cancellationToken, receiverSide);
            Logger.LogInformation($"WriteAsync(), {value} to {receiverSide}: {isWritten}");
            if (isWritten)
            {
                // The stored position changes only after a confirmed write.
                await StoreAsync(value);
            }

            return isWritten;
        }

        protected abstract IPositionFeature<TValue, TArgs> Feature(IHearingSystem hearingSystem);

        protected abstract TValue FromSlider(int sliderValue);

        protected abstract int? SliderValue(TValue value);

        protected abstract int Stored(Program program);

        protected abstract void Store(Program program, int sliderValue);

        private async Task StoreAsync(TValue value)
        {
            var currentProgram = await ProgramService.GetCurrentProgram();
            // Without a row for the current program, nothing is stored.
            if (currentProgram is null)
            {
                return;
            }

            // A value without a slider position is stored as 0; UpdatePrograms then saves the
            // changed row.
            Store(currentProgram, SliderValue(value) ?? 0);
            ProgramService.UpdatePrograms(currentProgram);
        }
    }
}
