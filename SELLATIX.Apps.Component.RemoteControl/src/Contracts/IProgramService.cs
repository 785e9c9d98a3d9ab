/*
 * Declares the program contract: exposing the program list, reading the current program as a whole
 * or its ProgramId for one side, updating the list from any number of programs, and writing a
 * chosen ProgramId asynchronously with a bool result. ProgramChangedByUser delivers
 * ProgramInfoChangedArgs to subscribers.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using SELLATIX.Apps.Component.RemoteControl.Models;

namespace SELLATIX.Apps.Component.RemoteControl.Contracts
{
    public interface IProgramService
    {
        event EventHandler<ProgramInfoChangedArgs> ProgramChangedByUser;

        IEnumerable<ProgramListModel> Programs { get; }

        Task<Program> GetCurrentProgram();

        Task<ProgramId> GetCurrentProgramIdAsync(Side side, CancellationToken cancellationToken = default);

        int UpdatePrograms(params Program[] programs);

        Task<bool> WriteAsync(ProgramId programId, CancellationToken cancellationToken = default);
    }
}
