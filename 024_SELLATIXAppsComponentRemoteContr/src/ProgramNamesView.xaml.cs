using SELLATIX.Apps.Component.RemoteControl.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELLATIX.Apps.Component.RemoteControl.Forms.Views
{
    [XamlFilePath("Views/ProgramNamesView.xaml")]
    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class ProgramNamesView : ContentView
    {
        public ProgramNamesView()
        {
            InitializeComponent();
            // Resolves the same view model type as ProgramListingView; the provider must be set
            // before construction.
            BindingContext = RemoteControl.Startup.ServiceProvider.GetService<ProgramListingViewModel>();
        }
    }
}
