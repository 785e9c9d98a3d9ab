/*
 * Page whose XAML is loaded at run time, bound to a ProgramListingViewModel from the core
 * RemoteControl service provider.
 */
using SELLATIX.Apps.Component.RemoteControl.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELLATIX.Apps.Component.RemoteControl.Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class ProgramListingView : ContentPage
    {
        public ProgramListingView()
        {
            // Set before InitializeComponent, so bindings see the view model while the XAML loads.
            BindingContext = RemoteControl.Startup.ServiceProvider.GetService<ProgramListingViewModel>();
            InitializeComponent();
        }
    }
}
