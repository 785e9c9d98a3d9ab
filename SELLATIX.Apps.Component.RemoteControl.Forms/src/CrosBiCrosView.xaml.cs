/*
 * Builds the view's XAML controls and binds them to a CrosBiCrosViewModel from the service
 * provider.
 */
using SELLATIX.Apps.Component.RemoteControl.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELLATIX.Apps.Component.RemoteControl.Forms.Views
{
    public partial class CrosBiCrosView : ContentView
    {
		public CrosBiCrosView()
        {
            InitializeComponent();
            // Set after InitializeComponent so the controls it created inherit this context.
            BindingContext = Startup.ServiceProvider.GetService<CrosBiCrosViewModel>();
        }
    }
}
