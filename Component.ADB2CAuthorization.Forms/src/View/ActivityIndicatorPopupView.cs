using Rg.Plugins.Popup.Pages;

namespace Component.ADB2CAuthorization.Forms.View
{
    /// <summary>
    /// The loading popup: a spinner over the page, which the back button does not close.
    /// </summary>
    public class ActivityIndicatorPopupView : PopupPage
    {
        public ActivityIndicatorPopupView()
        {
            Content = new ActivityIndicatorView();
        }

        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
