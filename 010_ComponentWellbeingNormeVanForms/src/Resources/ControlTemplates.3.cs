namespace Component.Wellbeing.NormeVan.Forms.Resources
{
	using System.Diagnostics.CodeAnalysis;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

	/// <summary>
	/// Markup is compiled at build time, so template errors fail the build.
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	[ExcludeFromCodeCoverage]
	[XamlFilePath("Resources/ControlTemplates.xaml")]
	public class ControlTemplates : ResourceDictionary
	{
		public ControlTemplates()
		{
		}
	}
}
