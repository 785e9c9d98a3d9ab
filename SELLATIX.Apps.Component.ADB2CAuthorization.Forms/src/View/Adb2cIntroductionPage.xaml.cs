/*
 * Shows an introduction page bound to the view model passed to its constructor, and on Android
 * turns a back press into minimizing the app through a service from the shared provider.
 */
using Microsoft.Extensions.DependencyInjection;
using SELLATIX.Apps.Component.ADB2CAuthorization.Forms.Services;
using SELLATIX.Apps.Component.ADB2CAuthorization.ViewModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELLATIX.Apps.Component.ADB2CAuthorization.Forms.View
{
    public partial class Adb2CIntroductionPage : BaseIntroductionPage
    {
        public Adb2CIntroductionPage(Adb2CIntroductionPageViewModel adb2cIntroductionPageViewModel)
        {
            InitializeComponent();

            BindingContext = adb2cIntroductionPageViewModel;
        }

        /// <summary>
        /// We want to catch the back button from navigation bar inorder to minimize the app
        /// </summary>
        /// <returns></returns>
        protected override bool OnBackButtonPressed()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                // Needs an IAppMinimizeService registered in Startup.ServiceProvider before the
                // back button is pressed.
                Startup.ServiceProvider.GetService<IAppMinimizeService>().MinimizeApp();
            }

            // Returning true marks the press as handled, so the page is never popped, on any
            // platform.
            return true;
        }
    }
}
