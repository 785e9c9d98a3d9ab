/*
 * Builds the view's XAML controls, then binds them to a SoundBalanceViewModel resolved from the
 * service provider.
 */
using SELLATIX.Apps.Component.RemoteControl.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELLATIX.Apps.Component.RemoteControl.Forms.Views
{
    public partial class SoundBalanceView : ContentView
    {
		public SoundBalanceView()
        {
            InitializeComponent();
            BindingContext = Startup.ServiceProvider.GetService<SoundBalanceViewModel>();
        }
    }
}
