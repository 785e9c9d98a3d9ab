using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Component.Contracts;
using Microsoft.Extensions.Logging;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using SELLATIX.Apps.Component.RemoteControl.Constants;
using SELLATIX.Apps.Component.RemoteControl.Contracts;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;
using SELLATIX.Apps.Component.RemoteControl.Models;

namespace SELLATIX.Apps.Component.RemoteControl.Services
{
    /// <summary>
    /// The programs the host keeps (list and stored values) and the program of the hearing aids:
    /// read from a connected side, else the one last read or written.
    /// </summary>
    internal class ProgramService : BaseService, IProgramService
    {
        private readonly IProgramClientHelper _programClientHelper;
        private readonly IConfigurationService _configurationService;

        public ProgramService(IHearingSystemProvider hearingSystemProvider,
            ILogger<ProgramService> logger,
            IProgramClientHelper programClientHelper,
            IConfigurationService configurationService)
            : base(hearingSystemProvider, logger)
        {
            _programClientHelper = programClientHelper;
            _configurationService = configurationService;
        }

        public event EventHandler<ProgramInfoChangedArgs> ProgramChangedByUser;

        public IEnumerable<ProgramListModel> Programs => _programClientHelper.Programs;

        /// <summary>
        /// The stored row of the master side's program; null when the host keeps none for it.
        /// </summary>
        public async Task<Program> GetCurrentProgram()
        {
            var programId = await GetCurrentProgramIdAsync(HearingSystemProvider.MasterSide, CancellationToken.None);
            return _programClientHelper.GetProgram((byte)programId);
        }

        public async Task<ProgramId> GetCurrentProgramIdAsync(Side side, CancellationToken cancellationToken = default)
        {
            if (!HearingSystemProvider.BluetoothConnected(side))
            {
                return await _configurationService.GetConfiguration(InternalConfigurationKeys.CurrentProgramId);
            }

            var programId = await BleHearingSystem.Program().GetAsync(side, cancellationToken);
            await _configurationService.SetConfiguration(InternalConfigurationKeys.CurrentProgramId, programId);
            return programId;
        }

        public int UpdatePrograms(params Program[] programs) => _programClientHelper.UpdatePrograms(programs);

        /// <summary>
        /// Switches both sides over Bluetooth (the acoustic link has no program switch); on success
        /// the program is kept and ProgramChangedByUser is raised.
        /// </summary>
        public async Task<bool> WriteAsync(ProgramId programId, CancellationToken cancellationToken)
        {
            var isWritten = await WriteOverBluetoothAsync(hearingSystem => hearingSystem.Program(), programId, cancellationToken);
            Logger.LogInformation($"WriteAsync(), program {programId} written: {isWritten}");
            if (isWritten)
            {
                await _configurationService.SetConfiguration(InternalConfigurationKeys.CurrentProgramId, programId);
                ProgramChangedByUser?.Invoke(this, new ProgramInfoChangedArgs { ProgramId = programId, Side = HearingSystemProvider.MasterSide });
            }

            return isWritten;
        }
    }
}
