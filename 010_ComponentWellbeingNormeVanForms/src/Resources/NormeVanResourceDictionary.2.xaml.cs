using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Resources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [ExcludeFromCodeCoverage]
    public partial class NormeVanResourceDictionary : ResourceDictionary
    {
    }
}
