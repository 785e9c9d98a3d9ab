using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace SELLATIX.Apps.Component.PairingIdSync.View
{
    /// <summary>
    /// The busy popup: a running activity indicator.
    /// </summary>
    public class ActivityLoaderView : PopupPage
    {
        public ActivityLoaderView()
        {
            Content = new ActivityIndicator { IsRunning = true };
        }
    }
}
