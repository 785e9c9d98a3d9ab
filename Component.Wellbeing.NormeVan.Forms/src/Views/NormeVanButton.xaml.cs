/*
 * A Button subclass whose settings come from its paired XAML markup, compiled at build time.
 */
using Component.Wellbeing.NormeVan.Forms.Resources;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NormeVanButton : Button
    {
        public NormeVanButton()
        {
            // Applies that markup; without this call the button keeps plain Button defaults.
            InitializeComponent();
        }
    }
}
