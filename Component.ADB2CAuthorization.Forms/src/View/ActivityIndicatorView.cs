using Xamarin.Forms;

namespace Component.ADB2CAuthorization.Forms.View
{
    /// <summary>
    /// A spinner; the view that holds it decides when it is visible.
    /// </summary>
    public class ActivityIndicatorView : ContentView
    {
        public ActivityIndicatorView()
        {
            Content = new ActivityIndicator { IsRunning = true };
        }
    }
}
