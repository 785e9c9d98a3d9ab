/*
 * Declares a two-step long-term activity reset flow, in which the LongTermHandlingResult from the
 * check is what the reset step takes.
 */
using System.Threading.Tasks;
using Component.Wellbeing.Data.DeviceReadout.Models;

namespace Component.Wellbeing.Data.DeviceReadout.Interfaces.Utils
{
    public interface IDataLoggingChangesHandler
    {
        Task<LongTermHandlingResult> CheckForLongTermActivityReset();

        Task ResetLongTermHandlingConfigs(LongTermHandlingResult longTermHandlingResult);
    }
}
