/*
 * Code-behind for a XAML-defined view; its markup is compiled at build time and loaded when the
 * view is constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Views.SocialActivity
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProgressBarView : ContentView
    {
        /// <summary>
        /// Create a new ProgressBarView
        /// </summary>
        public ProgressBarView()
        {
            // Builds the elements declared in the paired XAML; without this call the view stays
            // empty.
            InitializeComponent();
        }
    }
}
