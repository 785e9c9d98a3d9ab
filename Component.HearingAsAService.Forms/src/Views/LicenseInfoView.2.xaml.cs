/*
 * Code-behind for a license information view: two tap handlers each pass a different BaseViewModel
 * link to one shared helper, which awaits Configuration.OpenBrowserApp.
 */
namespace Component.HearingAsAService.Forms.Views
{
    using System;
    using System.Threading.Tasks;
    using Component.HearingAsAService.Utils;
    using Component.HearingAsAService.ViewModels;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LicenseInfoView
    {
        public LicenseInfoView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns void because event handlers must match the EventHandler signature.
        /// </summary>
        private async void TapGestureRecognizer_OnTapped(object sender, EventArgs args)
        {
            await OpenBrowser(BaseViewModel.LicenseProductLink);
        }

        private async void TapGestureTroubleshoot_OnTapped(object sender, EventArgs args)
        {
            await OpenBrowser(BaseViewModel.LicenseTroubleShootLink);
        }

        /// <summary>
        /// Both tap handlers go through this helper, so a change to how links open applies to both.
        /// </summary>
        private async Task OpenBrowser(string uri)
        {
            await Configuration.OpenBrowserApp(uri);
        }
    }
}
