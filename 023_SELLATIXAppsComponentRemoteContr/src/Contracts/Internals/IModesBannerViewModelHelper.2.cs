using System.Collections.Generic;
using System.Threading.Tasks;
using RENBEVIA.Foundation.Audio.Abstractions.Exception;
using SELLATIX.Apps.Component.RemoteControl.Models;

namespace SELLATIX.Apps.Component.RemoteControl.Contracts.Internals
{
    /// <summary>
    /// UI helper for the personal modes banner: navigation, dialogs, tracking and favourite
    /// candidates.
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

        Task ShowStreamingOngoingDialog(string message);
    }
}
