/*
 * Code-behind for a Xamarin.Forms content view whose layout is declared in XAML and compiled at
 * build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.ADB2CAuthorization.Forms.View.NorriVio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IntroductionView : ContentView
    {
        public IntroductionView()
        {
            // Builds the elements declared in the paired XAML, so they exist before any later use.
            InitializeComponent();
        }
    }
}
