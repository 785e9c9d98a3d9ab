/*
 * Supports the personal modes banner. It navigates to the mode list, forwards tone status errors,
 * records a mode selection for tracking, lists the selectable favourite modes, and shows the alert
 * used when streaming blocks a mode. Each method is a thin, stateless call into one or more
 * injected services, so calls can come in any order.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Contracts.Models;
using SELLATIX.Apps.Component.RemoteControl.Constants;
using SELLATIX.Apps.Component.RemoteControl.Contracts;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;
using SELLATIX.Apps.Component.RemoteControl.Models;
using RENBEVIA.Foundation.Audio.Abstractions.Exception;
using RENBEVIA.Foundation.Shared.Abstractions.Models;

namespace SELLATIX.Apps.Component.RemoteControl.Helpers
{
    internal class ModesBannerViewModelHelper : IModesBannerViewModelHelper
    {
        private readonly INavigationService _navigationService;
        private readonly IRemoteControlClientHelper _remoteControlClientHelper;
        private readonly ILocalizationService _localizationService;
        private readonly IAlertService _alertService;
        private readonly IDataTrackingService _dataTrackingService;

        public ModesBannerViewModelHelper(INavigationService navigationService,
            IRemoteControlClientHelper remoteControlClientHelper,
            ILocalizationService localizationService,
            IAlertService alertService,
            IDataTrackingService dataTrackingService)
        {
            _navigationService = navigationService;
            _remoteControlClientHelper = remoteControlClientHelper;
            _localizationService = localizationService;
            _alertService = alertService;
            _dataTrackingService = dataTrackingService;
        }

        /// <summary>
        /// Opens the mode list view by its path constant.
        /// </summary>
        public Task NavigateToMyModeList()
        {
            return _navigationService.NavigateAsync(ViewPathConstants.MyModeListViewPath);
        }

        /// <summary>
        /// Passes the exception to the remote control client helper, which builds the error display
        /// from it.
        /// </summary>
        public Task DisplayToneStatusErrorAsync(ToneStatusException toneStatusException, string message)
        {
            return _remoteControlClientHelper.DisplayToneStatusErrorAsync(toneStatusException);
        }

        public void TrackMyModeSelection()
        {
            // Records one event per selection: MyMode with the MyModeSelected field set to "True",
            // since bool.ToString ignores the culture.
            DataTrackingEvent dataTrackingEvent = new (DataTrackingEvents.MyMode);
            dataTrackingEvent.Add(DataTrackingFieldNames.MyModeSelected, true.ToString(CultureInfo.CurrentCulture));
            _dataTrackingService.TrackEvent(dataTrackingEvent);
        }

        /// <summary>
        /// Builds a new list on each call, in the fixed order Music, Active, Comfort, Relax. The
        /// two strings for each mode are image names for its active and passive states.
        /// </summary>
        public IList<MyModeModel> GetCandidatesOfFavoriteModes()
        {
            return new List<MyModeModel>
            {
                CreateMyModeModel(TemporaryHearingInstrumentSetting.Music, "music_mode_active", "music_mode_passive"),
                CreateMyModeModel(TemporaryHearingInstrumentSetting.Active, "active_mode_active", "active_mode_passive"),
                CreateMyModeModel(TemporaryHearingInstrumentSetting.Comfort, "silent_mode_active", "silent_mode_passive"),
                CreateMyModeModel(TemporaryHearingInstrumentSetting.Relax, "relax_mode_active", "relax_mode_passive")
            };
        }

        private static MyModeModel CreateMyModeModel(TemporaryHearingInstrumentSetting myMode, string activeImage, string passiveImage)
        {
            return new MyModeModel(myMode, activeImage, passiveImage);
        }

        public Task ShowStreamingOngoingDialog(string message)
        {
            // The parameter is a localization key, not text. It is replaced by its localized
            // string and paired with the shared ongoing streaming title and the Ok label.
            message = _localizationService.GetLocalizedString(message);
            string title = _localizationService.GetLocalizedString(LocalizationKeys.OngoingStreamingErrorTitle);
            string ok = _localizationService.GetLocalizedString(LocalizationKeys.Ok);
            return _alertService.CreateAlert(message, title, ok);
        }
    }
}
