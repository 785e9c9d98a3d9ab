/*
 * Builds a tile Frame whose style and height come from the dynamic resources
 * "Wellbeing.BaseFrameTileStyle" and "Wellbeing.TileHeightRequest", so it follows whatever values
 * the merged dictionaries hold.
 */
using Xamarin.Forms;

namespace Component.Wellbeing.NormeVan.Forms.Resources
{
	public partial class ControlTemplates : ResourceDictionary
	{
		private sealed partial class EmptyActivityLoaderTemplateLoader
		{
			internal object[] parentValues;
			internal ControlTemplates root;

			/// <summary>
			/// The loader's fields are unused; the template is rebuilt from scratch on each call.
			/// </summary>
			internal object LoadDataTemplate() => LoadTileFrameTemplate();
		}

		private static object LoadTileFrameTemplate()
		{
			var frame = new Frame();
			frame.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.BaseFrameTileStyle");
			frame.SetDynamicResource(VisualElement.HeightRequestProperty, "Wellbeing.TileHeightRequest");
			return frame;
		}
	}
}
