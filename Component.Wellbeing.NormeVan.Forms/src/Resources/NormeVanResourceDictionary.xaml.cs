/*
 * Code-behind for a XAML resource dictionary that is compiled at build time and excluded from
 * coverage measurement.
 */
using System.Diagnostics.CodeAnalysis;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Resources
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NormeVanResourceDictionary : ResourceDictionary
    {
        public NormeVanResourceDictionary()
        {
            // Loads the entries declared in the paired XAML; without this call the dictionary
            // holds none of them.
            InitializeComponent();
        }
    }
}
