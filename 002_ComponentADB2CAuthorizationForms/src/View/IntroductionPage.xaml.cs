using Component.ADB2CAuthorization.Forms.Services;
using Component.ADB2CAuthorization.ViewModel;
using Microsoft.Extensions.DependencyInjection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.ADB2CAuthorization.Forms.View
{
    [XamlFilePath("View/Vibe/IntroductionPage.xaml")]
    public partial class IntroductionPage : BaseIntroductionPage
    {
        public IntroductionPage(IntroductionViewModel introductionViewModel)
        {
            BindingContext = introductionViewModel;
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // On Android the app is sent to the background instead.
            if (Device.RuntimePlatform == Device.Android)
                Startup.ServiceProvider.GetService<IAppMinimizeService>().MinimizeApp();

            // Returning true consumes the press on every platform, so this page is never popped.
            return true;
        }
    }
}
