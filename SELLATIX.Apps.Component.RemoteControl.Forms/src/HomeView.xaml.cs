/*
 * Builds the view's XAML controls and binds them to a HomeViewModel obtained from Startup's
 * service provider.
 */
using SELLATIX.Apps.Component.RemoteControl.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELLATIX.Apps.Component.RemoteControl.Forms.Views
{
    public partial class HomeView : ContentView
    {
		public HomeView()
        {
            InitializeComponent();
            BindingContext = Startup.ServiceProvider.GetService<HomeViewModel>();
        }
    }
}
