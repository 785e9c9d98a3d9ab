/*
 * Popup page that reports back-button presses as handled, both for the platform and for callers of
 * the back-press handler interface.
 */
using Component.ADB2CAuthorization.Forms.MarkupExtension;
using Component.ADB2CAuthorization.ViewModel;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.ADB2CAuthorization.Forms.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogOutPopUpPage : PopupPage, IBackButtonPressHandler
    {
        public LogOutPopUpPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Delegates to the override below, so callers of the interface get the same true result as
        /// the platform back button.
        /// </summary>
        public bool Handle()
        {
            return OnBackButtonPressed();
        }

        /// <summary>
        /// Returning true marks the press as handled, so the back button does not dismiss the
        /// popup.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
