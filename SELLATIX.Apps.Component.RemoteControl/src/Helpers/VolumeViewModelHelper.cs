/*
 * Backs the volume page with side tasks: the one-time mask mode info dialog, bool preferences on
 * the device, the streaming-ongoing alert and tracking events. The mask mode flag lives in the
 * configuration service, while preferences go through Xamarin.Essentials, so the two are stored
 * separately.
 */
using System.Threading.Tasks;
using Component.Contracts;
using Component.Contracts.Models;
using SELLATIX.Apps.Component.RemoteControl.Constants;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;
using Xamarin.Essentials.Interfaces;

namespace SELLATIX.Apps.Component.RemoteControl.Helpers
{
    internal class VolumeViewModelHelper : IVolumeViewModelHelper
    {
        private readonly IConfigurationService _configurationService;
        private readonly IAlertService _alertService;
        private readonly ILocalizationService _localizationService;
        private readonly IPreferences _preferences;
        private readonly IDataTrackingService _dataTrackingService;

        public VolumeViewModelHelper(IConfigurationService configurationService,
            IAlertService alertService,
            ILocalizationService localizationService,
            IPreferences preferences,
            IDataTrackingService dataTrackingService)
        {
            _configurationService = configurationService;
            _alertService = alertService;
            _localizationService = localizationService;
            _preferences = preferences;
            _dataTrackingService = dataTrackingService;
        }

        /// <summary>
        /// Reads the stored flag, which defaults to false until ShowMaskModeDialog has completed
        /// once.
        /// </summary>
        public Task<bool> IsMaskModeDialogShown() => _configurationService.GetConfiguration(InternalConfigurationKeys.IsMaskModeDialogShown);

        public async Task ShowMaskModeDialog()
        {
            string message = _localizationService.GetLocalizedString(LocalizationKeys.MaskModeInfoDialogMessage);
            string title = _localizationService.GetLocalizedString(LocalizationKeys.MaskModeInfoDialogTitle);
            string ok = _localizationService.GetLocalizedString(LocalizationKeys.Ok);
            await _alertService.CreateAlert(message, title, ok, icon: "Info_grey.png");
            // Set only after the alert task completes. If showing the alert throws, the flag stays
            // false and the dialog can appear again.
            await _configurationService.SetConfiguration(InternalConfigurationKeys.IsMaskModeDialogShown, true);
        }

        public void SetPreferences(string key, bool value) => _preferences.Set(key, value);

        /// <summary>
        /// Returns valueByDefault when the key has never been set.
        /// </summary>
        public bool GetPreferences(string key, bool valueByDefault) => _preferences.Get(key, valueByDefault);

        /// <summary>
        /// Always uses the mask mode text, unlike the banner helper, which takes the text key as a
        /// parameter.
        /// </summary>
        public Task ShowStreamingOngoingDialog()
        {
            string message = _localizationService.GetLocalizedString(LocalizationKeys.MaskModeOngoingStreamingErrorText);
            string title = _localizationService.GetLocalizedString(LocalizationKeys.OngoingStreamingErrorTitle);
            string ok = _localizationService.GetLocalizedString(LocalizationKeys.Ok);
            return _alertService.CreateAlert(message, title, ok);
        }

        /// <summary>
        /// Builds an event of the given type with exactly one field, eventName mapped to value, and
        /// returns the tracking task.
        /// </summary>
        public Task TrackingEventData(string eventType, string eventName, string value)
        {
            var dataTrackingEvent = new DataTrackingEvent(eventType);
            dataTrackingEvent.Add(eventName, value);

            return _dataTrackingService.TrackEvent(dataTrackingEvent);
        }
    }
}
