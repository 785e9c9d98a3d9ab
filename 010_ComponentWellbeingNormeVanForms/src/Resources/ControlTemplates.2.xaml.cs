using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Resources {
    /// <summary>
    /// Compiled XAML surfaces markup errors at build time and skips runtime XAML parsing.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
	[ExcludeFromCodeCoverage]
	[XamlFilePath("Resources/ControlTemplates.xaml")]
	public class ControlTemplates : ResourceDictionary {
	}
}
