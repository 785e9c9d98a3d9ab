/*
 * Code-behind for a reusable Xamarin.Forms view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Views.Activity
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivityDailyProgressView : ContentView
    {
        public ActivityDailyProgressView() 
        {
            // Builds the XAML-declared elements; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
