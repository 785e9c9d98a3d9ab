/*
 * Declares the directional hearing view model's helpers: the same two image lookups as the image
 * factory, showing a ToneStatusException with a message, and recording an event by type, name and
 * value.
 */
using System.Threading.Tasks;
using RENBEVIA.Foundation.Audio.Abstractions.Exception;
using RENBEVIA.Foundation.Shared.Abstractions.Models;

namespace SELLATIX.Apps.Component.RemoteControl.Contracts.Internals
{
    internal interface IDirectionalHearingViewModelHelper
    {
        string GetImage(Slnf slnf);

        string GetImage(IntelliZoom intellizoom);

        Task DisplayToneStatusErrorAsync(ToneStatusException toneStatusException, string message);

        void TrackEventData(string eventType, string eventName, string value);
    }
}
