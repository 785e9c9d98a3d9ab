/*
 * Builds a label in code with a styled font glyph whose style and size come from dynamic resources
 * and whose text color is bound through a color markup extension.
 */
using Component.Wellbeing.NormeVan.Forms.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace Component.Wellbeing.NormeVan.Forms.Resources.Themes.Modern
{
	public partial class ThemableResources : global::Xamarin.Forms.ResourceDictionary {
		static object LoadStepsIconTemplate () {
			var label = new Label ();
			// Dynamic resources make the label follow later replacements of these keys instead of
			// copying their current values.
			label.SetDynamicResource (VisualElement.StyleProperty, "Wellbeing.ThemedFontIconStyle");
			label.SetDynamicResource (Label.FontSizeProperty, "Wellbeing.DistanceWalkedImageSize");
			label.SetValue (Label.TextProperty, "\uE918");

			var colorExtension = new ColorExtension { ColorKey = "Steps_MenuTile_IconColor" };
			var serviceProvider = new XamlServiceProvider ();
			// Names the label and its TextColorProperty as the extension's value target, mirroring
			// what XAML loading would supply.
			serviceProvider.Add (typeof (IProvideValueTarget), new SimpleValueTargetProvider (new object[] { label }, Label.TextColorProperty, new global::Xamarin.Forms.Internals.NameScope ()));
			// The extension yields a binding, so the color stays linked rather than fixed.
			label.SetBinding (Label.TextColorProperty, ((IMarkupExtension<BindingBase>) colorExtension).ProvideValue (serviceProvider));
			return label;
		}
	}
}
