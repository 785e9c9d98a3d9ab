using Rg.Plugins.Popup.Pages;

using Xamarin.Forms.Xaml;

namespace Component.Onboarding.Forms.Views
{
    /// <summary>
    /// Welcome page shell
    /// </summary>
    public partial class WelcomePageShell : PopupPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WelcomePageShell"/> class.
        /// </summary>
        public WelcomePageShell()
        {
            // Loads the paired XAML; must run before any code touches elements declared there.
            this.InitializeComponent();
        }
    }
}
