/*
 * Introduction page bound to the given view model that consumes the hardware back press,
 * minimizing the app on Android.
 */
using Component.ADB2CAuthorization.Forms.Services;
using Component.ADB2CAuthorization.ViewModel;
using Microsoft.Extensions.DependencyInjection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.ADB2CAuthorization.Forms.View
{
    public partial class IntroductionPage : BaseIntroductionPage
    {
        public IntroductionPage(IntroductionViewModel introductionViewModel)
        {
            BindingContext = introductionViewModel;
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            if (Device.RuntimePlatform == Device.Android)
                Startup.ServiceProvider.GetRequiredService<IAppMinimizeService>().MinimizeApp();

            // Returning true marks the back press as handled, so the page is never popped; off
            // Android the press does nothing.
            return true;
        }
    }
}
