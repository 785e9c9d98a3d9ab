/*
 * Code-behind for a content view whose layout is defined in its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Views.Activity
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivityTargetSettingsView : ContentView
    {
        public ActivityTargetSettingsView() : base()
        {
            // Builds the elements declared in the XAML, so run it before touching any of them.
            InitializeComponent();
        }
    }
}
