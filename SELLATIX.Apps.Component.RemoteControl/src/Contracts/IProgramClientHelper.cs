/*
 * Declares reading the program list, updating it from any number of programs, and fetching one
 * program by integer id.
 */
using System.Collections.Generic;
using SELLATIX.Apps.Component.RemoteControl.Models;

namespace SELLATIX.Apps.Component.RemoteControl.Contracts
{
    public interface IProgramClientHelper
    {
        IEnumerable<ProgramListModel> Programs { get; }

        int UpdatePrograms(params Program[] programs);

        Program GetProgram(int id);
    }
}
