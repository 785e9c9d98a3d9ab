using System.Threading.Tasks;

namespace SELLATIX.Apps.Component.RemoteControl.Contracts.Internals
{
    /// <summary>
    /// Internal contract implemented by VolumeViewModelHelper: the UI helper for the volume page
    /// (mask mode dialog, bool preferences and tracking).
    /// </summary>
    internal interface IVolumeViewModelHelper
    {
        Task<bool> IsMaskModeDialogShown();

        Task ShowMaskModeDialog();

        void SetPreferences(string key, bool value);

        /// <summary>
        /// Returns valueByDefault when the key has not been stored.
        /// </summary>
        bool GetPreferences(string key, bool valueByDefault);

        Task ShowStreamingOngoingDialog();

        Task TrackingEventData(string eventType, string eventName, string value);
    }
}
