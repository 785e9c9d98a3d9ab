using System.Diagnostics.CodeAnalysis;
using Component.Wellbeing.NormeVan.Forms.Views;
using Component.Wellbeing.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Resources
{
    /// <summary>
    /// Resource dictionary for ControlTemplates
    /// </summary>
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Resources/ControlTemplates.xaml")]
    public partial class ControlTemplates : ResourceDictionary
    {
    }
}
