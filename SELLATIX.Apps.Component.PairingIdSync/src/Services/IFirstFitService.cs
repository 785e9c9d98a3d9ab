using System;
using System.Threading.Tasks;

namespace SELLATIX.Apps.Component.PairingIdSync.Services
{
    /// <summary>
    /// Starts the hearing-instrument setup tasks; each reports its end through the callbacks.
    /// </summary>
    public interface IFirstFitService
    {
        /// <summary>
        /// Asks the user to restart the hearing instruments after they were renamed; true once
        /// confirmed, false at once when they were not renamed.
        /// </summary>
        Task<bool> ShowRestartHiPromptAsync();

        /// <summary>
        /// Runs the first fit unless it was completed before (or <paramref name="repair"/> asks for
        /// it again).
        /// </summary>
        Task StartFitting(Action<bool> onSetupComplete, Action onBackButtonCommand, bool repair = false);

        Task StartFineTuning(Action<bool> onSetupComplete);

        Task StartAdjustLoudness(Action<bool> onSetupComplete);

        Task StartRedoFitting(Action<bool> onSetupComplete, bool repair = false);
    }
}
