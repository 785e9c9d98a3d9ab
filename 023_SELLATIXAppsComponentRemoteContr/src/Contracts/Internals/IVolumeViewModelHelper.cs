using System.Threading.Tasks;

namespace SELLATIX.Apps.Component.RemoteControl.Contracts.Internals
{
    /// <summary>
    /// Internal contract implemented by VolumeViewModelHelper.
    /// </summary>
    internal interface IVolumeViewModelHelper
    {
        Task<bool> IsMaskModeDialogShown();

        Task ShowMaskModeDialog();

        void SetPreferences(string key, bool value);

        bool GetPreferences(string key, bool valueByDefault);

        Task ShowStreamingOngoingDialog();

        Task TrackingEventData(string eventType, string eventName, string value);
    }
}
