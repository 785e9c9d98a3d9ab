using Component.Wellbeing.NormeVan.Forms.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Diagnostics.CodeAnalysis;

namespace Component.Wellbeing.NormeVan.Forms.Resources {
    [ExcludeFromCodeCoverage()]
    [XamlFilePath("Resources/ControlTemplates.xaml")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ControlTemplates : ResourceDictionary {
    }
}
