/*
 * Builds a Xamarin.Forms view from compiled XAML and binds its XAML bindings to the supplied popup
 * view model.
 */
using Component.Wellbeing.NormeVan.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DataUpdatePopup : ContentView
    {
        public DataUpdatePopup(DataUpdatePopupViewModel dataUpdatePopupViewModel)
        {
            InitializeComponent();
            // Set after InitializeComponent, so bindings declared in the XAML resolve against this
            // view model.
            BindingContext = dataUpdatePopupViewModel;
        }
    }
}
