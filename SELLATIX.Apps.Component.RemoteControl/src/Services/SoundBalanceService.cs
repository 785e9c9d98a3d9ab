/*
 * Plugs the sound balance into StoredPositionService: the hearing system's SoundBalance feature is
 * read and written over Bluetooth, values are turned to and from slider positions through
 * ISoundBalanceProvider, and each program keeps its last position in ScValue. Support can be asked
 * for the current program or for any listed program.
 */
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using RENBEVIA.Foundation.Bluetooth.Abstractions;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
using RENBEVIA.Foundation.Shared.Abstractions.Contracts;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using SELLATIX.Apps.Component.RemoteControl.Contracts;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;
using SELLATIX.Apps.Component.RemoteControl.Models;

namespace SELLATIX.Apps.Component.RemoteControl.Services
{
    /// <summary>
    /// The sound balance of the hearing aids; the current program keeps one value
    /// (<see cref="Program.ScValue"/>).
    /// </summary>
    internal class SoundBalanceService : StoredPositionService<ISoundBalance, SoundBalanceChangedArgs>, ISoundBalanceService
    {
        /// <summary>
        /// The base read uses this when no Bluetooth connection exists and the master program has
        /// no stored row.
        /// </summary>
        private const int DEFAULT_VALUE = 0;
        private readonly ISoundBalanceProvider _soundBalanceProvider;

        public SoundBalanceService(IHearingSystemProvider hearingSystemProvider, IProgramService programService, ISoundBalanceProvider soundBalanceProvider, ILogger<SoundBalanceService> logger)
            : base(hearingSystemProvider, programService, logger)
        {
            _soundBalanceProvider = soundBalanceProvider;
        }

        public override int DefaultValue => DEFAULT_VALUE;

        public async Task<bool> IsSupportedAsync(Side side, CancellationToken cancellationToken)
        {
            // For a disconnected side this is the stored program id, so support is then checked
            // for the program last known.
            var programId = await ProgramService.GetCurrentProgramIdAsync(side, cancellationToken);
            return await IsSupportedAsync(programId, side, cancellationToken);
        }

        /// <summary>
        /// Stops at the first program of the list that offers it.
        /// </summary>
        public async Task<bool> IsSupportedInAnyProgram(Side side, CancellationToken cancellationToken)
        {
            foreach (var program in ProgramService.Programs)
            {
                // Programs are asked one by one in list order, and the loop stops at the first
                // true; an empty list gives false.
                if (await IsSupportedAsync((ProgramId)(byte)program.Program.ProgramID, side, cancellationToken))
                {
                    return true;
                }
            }

            return false;
        }

        public Task<ISoundBalance> GetAsync(Side side, CancellationToken cancellationToken) => ReadAsync(side, cancellationToken);

        /// <summary>
        /// The base checks the side's connection through EnsureBluetoothConnected before reading
        /// the maximum.
        /// </summary>
        public async ValueTask<int> GetMaximumPositionAsync(Side side, CancellationToken cancellationToken) => await ReadMaximumAsync(side, cancellationToken);

        /// <summary>
        /// Only reorders the parameters for the base WriteAsync, which writes to the sides
        /// receiverSide names and stores the value on success.
        /// </summary>
        public Task<bool> WriteAsync(ISoundBalance soundBalance, CancellationToken cancellationToken, ReceiverSide receiverSide) => WriteAsync(soundBalance, receiverSide, cancellationToken);

        protected override IPositionFeature<ISoundBalance, SoundBalanceChangedArgs> Feature(IHearingSystem hearingSystem) => hearingSystem.SoundBalance();

        protected override ISoundBalance FromSlider(int sliderValue) => _soundBalanceProvider.FromSlider(sliderValue);

        /// <summary>
        /// The base class stores a null slider value as 0.
        /// </summary>
        protected override int? SliderValue(ISoundBalance value) => value.SliderValue;

        protected override int Stored(Program program) => program.ScValue;

        protected override void Store(Program program, int sliderValue) => program.ScValue = sliderValue;
    }
}
