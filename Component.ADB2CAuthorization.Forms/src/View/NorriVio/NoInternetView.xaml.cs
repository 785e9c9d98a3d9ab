/*
 * Code-behind for a Xamarin.Forms view whose layout comes from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.ADB2CAuthorization.Forms.View.NorriVio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoInternetView : ContentView
    {
        public NoInternetView()
        {
            // Builds the XAML-declared children; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
