using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TargetSettingsPopup : ContentView
    {
        public TargetSettingsPopup()
        {
            // Builds the XAML tree; its bindings stay empty until BindingContext is set.
            InitializeComponent();
        }
    }
}
