using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using RENBEVIA.Foundation.Bluetooth.Abstractions;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using SELLATIX.Apps.Component.RemoteControl.Contracts;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;

namespace SELLATIX.Apps.Component.RemoteControl.Services
{
    /// <summary>
    /// A setting that only the Bluetooth link reaches (directional focus, modes): its support per
    /// program, reads of one side, and writes to both sides, which raise ChangedByUser.
    /// </summary>
    internal abstract class BluetoothSettingService<TValue, TArgs> : BaseService
    {
        protected BluetoothSettingService(IHearingSystemProvider hearingSystemProvider, IProgramService programService, ILogger logger)
            : base(hearingSystemProvider, logger)
        {
            ProgramService = programService;
        }

        public event EventHandler<TArgs> ChangedByUser;

        /// <summary>
        /// Raised for every change the hearing aids report, once <see cref="FollowStateChanges"/>
        /// has been called.
        /// </summary>
        public event EventHandler<TArgs> StateChanged;

        protected IProgramService ProgramService { get; }

        /// <summary>
        /// Whether the program that side runs now offers the setting.
        /// </summary>
        public async Task<bool> IsSupportedAsync(Side side, CancellationToken cancellationToken = default)
        {
            var programId = await ProgramService.GetCurrentProgramIdAsync(side, cancellationToken);
            return await IsSupportedAsync(programId, side, cancellationToken);
        }

        public Task<bool> IsSupportedAsync(ProgramId programId, Side side, CancellationToken cancellationToken = default)
        {
            return IsSupportedOverBluetoothAsync(Feature, programId, side, cancellationToken);
        }

        public async Task<bool> WriteAsync(TValue value, CancellationToken cancellationToken = default)
        {
            var isWritten = await WriteOverBluetoothAsync(Feature, value, cancellationToken);
            if (isWritten)
            {
                ChangedByUser?.Invoke(this, ChangedArgs(HearingSystemProvider.MasterSide, value));
            }

            return isWritten;
        }

        protected Task<TValue> ReadAsync(Side side, CancellationToken cancellationToken)
        {
            return GetOverBluetoothAsync(Feature, side, cancellationToken);
        }

        protected void FollowStateChanges()
        {
            FollowBleHearingSystem(hearingSystem => Feature(hearingSystem).Changed += OnChanged, hearingSystem => Feature(hearingSystem).Changed -= OnChanged);
        }

        protected abstract ISideSettingFeature<TValue, TArgs> Feature(IHearingSystem hearingSystem);

        protected abstract TArgs ChangedArgs(Side side, TValue value);

        private void OnChanged(object sender, TArgs args)
        {
            StateChanged?.Invoke(this, args);
        }
    }
}
