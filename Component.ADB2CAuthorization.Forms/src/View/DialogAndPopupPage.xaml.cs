/*
 * Popup page shown as a modal dialog that hardware back presses cannot close.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.ADB2CAuthorization.Forms.View
{
    public partial class DialogAndPopupPage : PopupPage
    {
        public DialogAndPopupPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returning true marks the back press as handled, keeping the popup open.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
