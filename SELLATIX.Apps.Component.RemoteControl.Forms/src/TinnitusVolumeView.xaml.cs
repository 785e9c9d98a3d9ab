/*
 * Builds the view's XAML controls, then binds them to a TinnitusVolumeViewModel resolved from
 * Startup's service provider, so XAML bindings read its properties.
 */
using SELLATIX.Apps.Component.RemoteControl.Forms.Views.CustomControls;
using SELLATIX.Apps.Component.RemoteControl.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELLATIX.Apps.Component.RemoteControl.Forms.Views
{
    public partial class TinnitusVolumeView : ContentView
    {
		public TinnitusVolumeView()
        {
            InitializeComponent();
            BindingContext = Startup.ServiceProvider.GetService<TinnitusVolumeViewModel>();
        }
    }
}
