/*
 * Flat theme resource dictionary whose XAML-compiled entries load at construction; Startup
 * registers it as a singleton.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Resources.Themes.Flat
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [ExcludeFromCodeCoverage]
    public partial class ThemableResources : ResourceDictionary
    {
        public ThemableResources()
        {
            // Fills the dictionary from its compiled XAML; otherwise it stays empty.
            InitializeComponent();
        }
    }
}
