/*
 * Builds a Xamarin.Forms view from its compiled XAML and binds it to the debug-menu view model
 * passed in.
 */
using Component.Contracts.Commands;
using Component.Wellbeing.NormeVan.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class DebugMenuView : ContentView
{
    public DebugMenuView(DebugMenuViewModel vm)
    {
        InitializeComponent();

        BindingContext = vm;
    }
}
