/*
 * Thin façade for the directional hearing view model. Image lookups pass straight to the image
 * factory, tone status errors go to the remote control client helper, and tracking calls are
 * wrapped into a single-entry event for the data tracking service. The helper keeps no state
 * beyond its three injected collaborators.
 */
using System;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Contracts.Models;
using SELLATIX.Apps.Component.RemoteControl.Contracts;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;
using RENBEVIA.Foundation.Shared.Abstractions.Models;

namespace SELLATIX.Apps.Component.RemoteControl.Helpers
{
    internal class DirectionalHearingViewModelHelper : IDirectionalHearingViewModelHelper
    {
        private readonly IDirectionalHearingImageFactory _directionalHearingImageFactory;
        private readonly IDataTrackingService             _dataTrackingService;
        private readonly IRemoteControlClientHelper       _remoteControlClientHelper;

        public DirectionalHearingViewModelHelper(IDirectionalHearingImageFactory directionalHearingImageFactory, IDataTrackingService dataTrackingService, IRemoteControlClientHelper remoteControlClientHelper)
        {
            _directionalHearingImageFactory = directionalHearingImageFactory;
            _dataTrackingService            = dataTrackingService;
            _remoteControlClientHelper      = remoteControlClientHelper;
        }

        public string GetImage(Slnf slnf)
        {
            return _directionalHearingImageFactory.GetImage(slnf);
        }

        public string GetImage(IntelliZoom intellizoom)
        {
            return _directionalHearingImageFactory.GetImage(intellizoom);
        }

        /// <summary>
        /// Only the exception is forwarded and the message argument is not passed on, so the
        /// displayed error depends solely on what the client helper takes from the exception.
        /// </summary>
        public Task DisplayToneStatusErrorAsync(RENBEVIA.Foundation.Audio.Abstractions.Exception.ToneStatusException toneStatusException, string message)
        {
            return _remoteControlClientHelper.DisplayToneStatusErrorAsync(toneStatusException);
        }

        /// <summary>
        /// Each call builds one event of the given type carrying exactly one name/value pair. For
        /// example, ("Tap", "Mode", "On") becomes an event of type Tap holding Mode=On.
        /// </summary>
        public void TrackEventData(string eventType, string eventName, string value)
        {
            var dataTrackingEvent = new DataTrackingEvent(eventType);
            dataTrackingEvent.Add(eventName, value);
            _dataTrackingService.TrackEvent(dataTrackingEvent);
        }
    }
}
