/*
 * Shows an introduction page bound to the injected view model, and swallows the hardware back
 * button so the page is never left, minimizing the app on Android instead.
 */
using Component.ADB2CAuthorization.ViewModel;
using Microsoft.Extensions.DependencyInjection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Component.ADB2CAuthorization.Forms.Services;

namespace Component.ADB2CAuthorization.Forms.View
{
    public partial class Adb2CIntroductionPage : BaseIntroductionPage
    {
        public Adb2CIntroductionPage(Adb2CIntroductionPageViewModel adb2cIntroductionPageViewModel)
        {
            InitializeComponent();
            this.BindingContext = adb2cIntroductionPageViewModel;
        }

		protected override bool OnBackButtonPressed()
		{
			if( Device.RuntimePlatform == "Android" )
			{
				// The minimize service is resolved from the static provider at each press, so
				// Startup must have built it first.
				var minimizeApp = Startup.ServiceProvider.GetRequiredService<IAppMinimizeService>();
				minimizeApp.MinimizeApp();
			}
			// True marks the press as handled on every platform, so no back navigation happens.
			return true;
		}
    }
}
