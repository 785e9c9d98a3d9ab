/*
 * Declares the helper that the remote control component calls for outside actions: opening pages,
 * showing a ToneStatusException, checking whether the program bar is visible, and refreshing the
 * component, with a Refresh event carrying a bool.
 */
using System;
using System.Threading.Tasks;
using RENBEVIA.Foundation.Audio.Abstractions.Exception;

namespace SELLATIX.Apps.Component.RemoteControl.Contracts
{
    public interface IRemoteControlClientHelper
    {
        event EventHandler<bool> Refresh;

        bool IsRunDevice { get; }
        Task OpenNormeVanAsync();

        Task DisplayToneStatusErrorAsync(ToneStatusException toneStatusException);

        Task<bool> IsProgramBarVisible();

        /// <summary>
        /// shouldResetToDefaultTab tells the refresh whether to return to the default tab.
        /// </summary>
        void RefreshComponent(bool shouldResetToDefaultTab);

        /// <summary>
        /// Opens the debug page.
        /// </summary>
        Task OpenDebugPage();
    }
}
