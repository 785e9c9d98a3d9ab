/*
 * Backs a Xamarin.Forms ContentView whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DailyProgressView : ContentView
    {
        public DailyProgressView()
        {
            // Builds the XAML-defined content; named elements are null before this call.
            InitializeComponent();
        }
    }
}
