using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Resources
{
	/// <summary>
	/// Item control templates used to globally style items across the application.
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	[ExcludeFromCodeCoverage]
	public partial class ControlTemplates : ResourceDictionary
	{
	}
}
