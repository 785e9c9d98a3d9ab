/*
 * Declares one asynchronous check whose CheckResetResult reports whether a data logging reset
 * happened.
 */
using System.Threading.Tasks;
using Component.Wellbeing.Data.DeviceReadout.Models;

namespace Component.Wellbeing.Data.DeviceReadout.Interfaces.Utils
{
    public interface IDataLoggingResetDetector
    {
        Task<CheckResetResult> CheckIfResetHappened();
    }
}
