/*
 * Shows a XAML-compiled Xamarin.Forms view whose bindings draw their values from the info popup
 * view model passed to its constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Component.Wellbeing.NormeVan.ViewModel;
using Component.Wellbeing.NormeVan.Forms.Resources;

namespace Component.Wellbeing.NormeVan.Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoPopup : ContentView
    {
        public InfoPopup(InfoPopupViewModel infoPopupViewModel)
        {
            InitializeComponent();

            // Set after InitializeComponent so the controls built from XAML already exist and
            // inherit this context.
            BindingContext = infoPopupViewModel;
        }
    }
}
