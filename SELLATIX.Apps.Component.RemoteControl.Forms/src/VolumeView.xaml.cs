/*
 * Builds a volume content view from XAML loaded at runtime, then binds it to a view model fetched
 * from the shared service provider.
 */
using SELLATIX.Apps.Component.RemoteControl.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELLATIX.Apps.Component.RemoteControl.Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class VolumeView : ContentView
    {
        public VolumeView()
        {
            // The layout loads first, so its bindings stay unresolved until the binding context
            // below is assigned.
            InitializeComponent();
            // Needs RemoteControl.Startup.ServiceProvider set; an unregistered VolumeViewModel
            // leaves BindingContext null.
            BindingContext = RemoteControl.Startup.ServiceProvider.GetService<VolumeViewModel>();
        }
    }
}
