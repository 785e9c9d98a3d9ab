using System.Threading.Tasks;

namespace SELLATIX.Apps.Component.PairingIdSync.Services
{
    /// <summary>
    /// Keeps the backend's copy of the app's ARC pairing and of the hearing instruments' info.
    /// </summary>
    public interface IPairingIdWebService
    {
        /// <summary>
        /// Creates the pairing id once and, while a sync is required, sends it and the hearing
        /// instruments' info to the backend. False, after an error popup, when the backend did
        /// not take them; the sync stays required.
        /// </summary>
        Task<bool> SyncPairingIdAsync();
    }
}
