using SELLATIX.Apps.Component.RemoteControl.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELLATIX.Apps.Component.RemoteControl.Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class ProgramNamesView : ContentView
    {
        public ProgramNamesView()
        {
            // Sets no context: it edits the names of the ProgramListingView page it stands in.
            InitializeComponent();
        }
    }
}
