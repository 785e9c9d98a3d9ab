using System.Threading.Tasks;

namespace SELLATIX.Apps.Component.RemoteControl.Contracts
{
    /// <summary>
    /// Lifecycle of the component; Clear is the counterpart of Initialize and undoes its setup.
    /// </summary>
    public interface IRemoteControlService
    {
        /// <summary>
        /// Initialize the selected remote control component
        /// </summary>
        Task Initialize();

        /// <summary>
        /// Clear the selected remote control component
        /// </summary>
        Task Clear();
    }
}
