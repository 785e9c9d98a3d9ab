/*
 * Xamarin.Forms content view with no logic of its own; its layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Views.StepCounter
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StepTargetSettingsView : ContentView
    {
        public StepTargetSettingsView()
        {
            // Builds the XAML-declared child elements; without this call the view renders empty.
            InitializeComponent();
        }
    }
}
