using System.Collections.Generic;
using System.Threading.Tasks;
using SELLATIX.Apps.Component.RemoteControl.Models;
using RENBEVIA.Foundation.Audio.Abstractions.Exception;

namespace SELLATIX.Apps.Component.RemoteControl.Contracts.Internals
{
    /// <summary>
    /// Internal contract implemented by ModesBannerViewModelHelper: the UI helper for the personal
    /// modes banner (navigation, dialogs, tracking and favourite candidates).
    /// </summary>
    internal interface IModesBannerViewModelHelper
    {
        Task NavigateToMyModeList();

        Task DisplayToneStatusErrorAsync(ToneStatusException toneStatusException, string message);

        void TrackMyModeSelection();

        /// <summary>
        /// Lists the modes that can be picked as the favourite.
        /// </summary>
        IList<MyModeModel> GetCandidatesOfFavoriteModes();

        /// <summary>
        /// The message is a localization key; the implementation translates it.
        /// </summary>
        Task ShowStreamingOngoingDialog(string message);
    }
}
