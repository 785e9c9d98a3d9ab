/*
 * Builds, in code, the visual tree for a tappable activity menu tile and exposes it as a data
 * template through a nested loader. CreateActivityTile assembles the tile bottom-up: labels and a
 * separator are created, placed by attached grid properties, and added to a three-row,
 * three-column grid inside a styled Frame. Text and commands come from template bindings to the
 * templated parent's BindingContext, colors come from ColorBind, and styles and sizes come from
 * dynamic resource keys. TemplateBind and ColorBind turn markup extensions into BindingBase values
 * that SetBinding accepts.
 */
using System.Diagnostics.CodeAnalysis;
using Component.Wellbeing.NormeVan.Forms.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Resources
{
    public partial class ControlTemplates : ResourceDictionary
    {
        private sealed partial class SocialActivityMenuTileTemplateLoader
        {
            internal object[] parentValues;
            internal ControlTemplates root;

            /// <summary>
            /// The fields are not read here, so each call returns a fresh, independent tile tree
            /// for the template to use.
            /// </summary>
            internal object LoadDataTemplate() => CreateActivityTile();
        }

        internal static Frame CreateActivityTile()
        {
            var header = new Label
            {
                AutomationId = "TA-ActivityTileHeader",
                HorizontalOptions = LayoutOptions.Start
            };
            header.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.ActivityTileHeaderLabelStyle");
            // A template binding resolves against the templated parent, so the header text follows
            // the parent's BindingContext.TileHeader.
            header.SetBinding(Label.TextProperty, TemplateBind("BindingContext.TileHeader"));
            header.SetBinding(Label.TextColorProperty, ColorBind("TalkTime_MenuTile_PrimaryTextColor"));

            // RotationY of 180 mirrors the glyph horizontally around its vertical axis.
            var icon = new Label
            {
                Text = "\uE90C",
                Margin = new Thickness(0, 5, 0, 0),
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start,
                RotationY = 180
            };
            icon.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.BaseFontIconStyle");
            icon.SetBinding(Label.TextColorProperty, ColorBind("Steps_MenuTile_PrimaryTextColor"));
            icon.SetDynamicResource(Label.FontSizeProperty, "Wellbeing.HeaderFontSize");

            var headerRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(15, 15, 0, 0)
            };
            // Attached row and column values are stored on the element now and only take effect
            // once it is added to the outer grid below.
            Grid.SetRow(headerRow, 0);
            Grid.SetColumn(headerRow, 0);
            headerRow.Children.Add(header);
            headerRow.Children.Add(icon);

            var separator = new BoxView
            {
                Margin = new Thickness(15, 0, 0, 0),
                HeightRequest = 1
            };
            Grid.SetRow(separator, 1);
            Grid.SetColumn(separator, 0);
            separator.SetBinding(BoxView.ColorProperty, ColorBind("TalkTime_MenuTile_PrimaryTextColor"));

            var duration = new Label
            {
                Margin = new Thickness(15, 0, 0, 0),
                AutomationId = "TA-ActivityTileDuration"
            };
            duration.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.MenuTileDailyLabelStyle");
            duration.SetBinding(Label.TextProperty, TemplateBind("BindingContext.DailyActivity"));
            duration.SetBinding(Label.TextColorProperty, ColorBind("TalkTime_MenuTile_PrimaryTextColor"));

            var durationGrid = new Grid
            {
                Padding = new Thickness(0),
                RowSpacing = 5,
                ColumnSpacing = 0,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(durationGrid, 2);
            Grid.SetColumn(durationGrid, 0);
            // Spanning all three columns lets the duration text run under the image column, which
            // the image also covers across rows 0 to 2.
            Grid.SetColumnSpan(durationGrid, 3);
            durationGrid.Children.Add(duration);

            var image = new ContentView();
            Grid.SetRow(image, 0);
            Grid.SetColumn(image, 2);
            Grid.SetRowSpan(image, 3);
            image.SetDynamicResource(TemplatedView.ControlTemplateProperty, "Wellbeing.MainMenuConversationsImage");

            // The two Auto rows size to the header row and the separator, and the Star row takes
            // what is left. Star widths split the width 55:2:30 out of 87, so an 870-unit tile
            // gives columns of 550, 20 and 300.
            var layout = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(55, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) }
                },
                ColumnSpacing = 0,
                RowSpacing = 5
            };
            layout.Children.Add(headerRow);
            layout.Children.Add(separator);
            layout.Children.Add(durationGrid);
            layout.Children.Add(image);

            var tile = new Frame();
            // The name scope belongs to the tile, so "ActivityTileHeader" can be looked up from
            // the tile's own tree, separate from any other tile's.
            var nameScope = new NameScope();
            NameScope.SetNameScope(tile, nameScope);
            ((INameScope)nameScope).RegisterName("ActivityTileHeader", header);
            // StyleId is only filled in when it is unset, so a value that is already there is
            // kept.
            if (header.StyleId == null)
            {
                header.StyleId = "ActivityTileHeader";
            }

            // Dynamic resources are looked up by key in the resource dictionaries in scope and are
            // applied again whenever that key's value changes.
            tile.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.ShadowFrameTileStyle");
            tile.SetDynamicResource(VisualElement.HeightRequestProperty, "Wellbeing.MenuTileHeightRequest");
            tile.SetDynamicResource(VisualElement.BackgroundColorProperty, "Wellbeing.TalkTime_MenuTile_PrimaryBackgroundColor");
            tile.SetBinding(Frame.BorderColorProperty, ColorBind("TalkTime_MenuTile_BorderColor"));

            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // A single tap runs the command bound from the templated parent's
            // BindingContext.NavigateToDashboardCommand.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, TemplateBind("BindingContext.NavigateToDashboardCommand"));
            tile.GestureRecognizers.Add(tap);

            tile.Content = layout;
            return tile;
        }

        private static BindingBase TemplateBind(string path)
        {
            // ProvideValue is called with no service provider and returns the binding built from
            // Path.
            return ((IMarkupExtension<BindingBase>)new TemplateBindingExtension { Path = path }).ProvideValue(null);
        }

        private static BindingBase ColorBind(string colorKey)
        {
            // Wraps ColorExtension so that a color key yields a BindingBase, which is then applied
            // with SetBinding to text, separator and border colors.
            return ((IMarkupExtension<BindingBase>)new ColorExtension { ColorKey = colorKey }).ProvideValue(null);
        }
    }
}
