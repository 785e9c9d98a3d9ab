#pragma warning disable
namespace Component.Wellbeing.NormeVan.Forms.Resources
{
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Resources/ControlTemplates.xaml")]
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public partial class ControlTemplates : global::Xamarin.Forms.ResourceDictionary
    {
    }
}
