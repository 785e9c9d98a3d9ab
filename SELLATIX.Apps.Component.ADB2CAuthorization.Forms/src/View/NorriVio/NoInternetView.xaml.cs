/*
 * A Xamarin.Forms content view whose visual content is declared in its XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELLATIX.Apps.Component.ADB2CAuthorization.Forms.View.NorriVio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoInternetView : ContentView
    {
        public NoInternetView()
        {
            // Builds the controls declared in XAML; they exist only after this call.
            InitializeComponent();
        }
    }
}
