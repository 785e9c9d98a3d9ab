/*
 * Bindable state for the streaming view: whether active streaming has stopped, slider visibility,
 * the volume slider's value and maximum, and the TV box button visibility.
 */
using SELLATIX.Apps.Component.RemoteControl.Helpers;

namespace SELLATIX.Apps.Component.RemoteControl.Models
{
    internal class StreamingData : BindableBase
    {
        private bool _isActiveStreamingStopped;
        private bool _showStreamingSliders;
        private double _obleVolumeSliderValue;
        private double _obleVolumeSliderMax;
        private bool _isConnectTvBoxButtonVisible;

        /// <summary>
        /// Setting this also sets ShowStreamingSliders to the opposite value, so true hides the
        /// sliders. This happens even when the stored value did not change.
        /// </summary>
        public bool IsActiveStreamingStopped
        {
            get => _isActiveStreamingStopped;
            set
            {
                Set(ref _isActiveStreamingStopped, value);
                ShowStreamingSliders = !value;
            }
        }

        public bool ShowStreamingSliders
        {
            get => _showStreamingSliders;
            set => Set(ref _showStreamingSliders, value);
        }

        /// <summary>
        /// The value is not limited to ObleVolumeSliderMax here; keeping it within range is left to
        /// callers.
        /// </summary>
        public double ObleVolumeSliderValue
        {
            get => _obleVolumeSliderValue;
            set => Set(ref _obleVolumeSliderValue, value);
        }

        public double ObleVolumeSliderMax
        {
            get => _obleVolumeSliderMax;
            set => Set(ref _obleVolumeSliderMax, value);
        }

        public bool IsConnectTvBoxButtonVisible
        {
            get => _isConnectTvBoxButtonVisible;
            set => Set(ref _isConnectTvBoxButtonVisible, value);
        }
    }
}
