/*
 * Content view whose layout and children come from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TileView : ContentView
    {
        /// <summary>
        /// Without InitializeComponent the view shows nothing.
        /// </summary>
        public TileView() => InitializeComponent();
    }
}
