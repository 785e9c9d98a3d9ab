/*
 * Builds the distance-and-calories activity tile in code: a Frame holding a two-column, four-row
 * Grid, with a header and a bound value for each measure on the left and a templated image beside
 * each pair on the right. The loader's LoadDataTemplate hands back a fresh tile on each call.
 * Values and the info-icon command come through TemplateBindings to "BindingContext.*" paths, so
 * they read the BindingContext of the control this template is applied to, not the tile's own
 * context. Colours, styles, sizes and images are dynamic resource keys, so they follow later
 * changes to those resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Component.Wellbeing.NormeVan.Forms.Extensions;
using Component.Wellbeing.NormeVan.Helper;

namespace Component.Wellbeing.NormeVan.Forms.Resources
{
    public partial class ControlTemplates : ResourceDictionary
    {
        private sealed partial class DistanceAndCaloriesTemplateLoader
        {
            internal object[] parentValues;
            internal ControlTemplates root;

            /// <summary>
            /// Each call builds a new element tree, so tiles never share views.
            /// </summary>
            internal object LoadDataTemplate() => CreateDistanceAndCaloriesTile();
        }

        /// <summary>
        /// Shown through the font-icon style set in CreateTileHeader.
        /// </summary>
        private const string InfoIconGlyph = "\uE904";

        /// <summary>
        /// Resource keys are set with SetDynamicResource rather than read once, so a theme swap
        /// recolours an existing tile.
        /// </summary>
        internal static Frame CreateDistanceAndCaloriesTile()
        {
            var frame = new Frame();
            frame.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.BaseFrameTileStyle");
            frame.SetDynamicResource(VisualElement.HeightRequestProperty, "Wellbeing.TileHeightRequest");
            frame.SetDynamicResource(Frame.BorderColorProperty, "Wellbeing.StepsDetails_Tile_BorderColor");
            frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "Wellbeing.StepsDetails_SecondaryTextColor");

            var grid = new Grid
            {
                Margin = new Thickness(15),
                RowSpacing = 0
            };
            // Star widths split the width left after the 15-unit margins 3:1; with 200 units left,
            // column 0 gets 150 and column 1 gets 50.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(75, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            // Auto rows size to content: rows 0 and 2 hold headers, rows 1 and 3 hold values.
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var distanceHeader = CreateTileHeader(
                "WellbeingNormeVan_Distance_Walked_Info_Title",
                "Wellbeing.StepsDetails_PrimaryTextColor",
                InfoPopupType.DistanceWalkedInfo);
            Grid.SetRow(distanceHeader, 0);
            Grid.SetColumn(distanceHeader, 0);
            grid.Children.Add(distanceHeader);

            var distanceValue = CreateValueLabel("BindingContext.DistanceWalked", "BindingContext.DistanceWalkedUnit");
            Grid.SetRow(distanceValue, 1);
            Grid.SetColumn(distanceValue, 0);
            // The bottom margin of 10 is the only gap between the distance and calories pairs,
            // since RowSpacing is 0.
            distanceValue.Margin = new Thickness(0, 0, 0, 10);
            grid.Children.Add(distanceValue);

            var caloriesHeader = CreateTileHeader(
                "WellbeingNormeVan_Calories_Burned_Info_Title",
                "Wellbeing.FastActivity_Tile_PrimaryTextColor",
                InfoPopupType.CaloriesBurnedInfo);
            Grid.SetRow(caloriesHeader, 2);
            Grid.SetColumn(caloriesHeader, 0);
            grid.Children.Add(caloriesHeader);

            var caloriesValue = CreateValueLabel("BindingContext.CaloriesBurned", "BindingContext.CaloriesBurnedUnit");
            Grid.SetRow(caloriesValue, 3);
            Grid.SetColumn(caloriesValue, 0);
            grid.Children.Add(caloriesValue);

            var distanceImage = CreateImageView("Wellbeing.DistanceWalkedImage");
            Grid.SetRow(distanceImage, 0);
            Grid.SetColumn(distanceImage, 1);
            // Spanning two rows keeps each image beside both its header and its value; the
            // calories image does the same over rows 2 and 3.
            Grid.SetRowSpan(distanceImage, 2);
            grid.Children.Add(distanceImage);

            var caloriesImage = CreateImageView("Wellbeing.CaloriesBurnedImage");
            Grid.SetRow(caloriesImage, 2);
            Grid.SetColumn(caloriesImage, 1);
            Grid.SetRowSpan(caloriesImage, 2);
            grid.Children.Add(caloriesImage);

            frame.Content = grid;
            return frame;
        }

        /// <summary>
        /// Returns a horizontal row of a translated title and a tappable info icon; popupType is
        /// what the tile's command receives on a tap.
        /// </summary>
        private static StackLayout CreateTileHeader(string titleKey, string titleColorKey, InfoPopupType popupType)
        {
            var header = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal
            };

            var title = new Label();
            title.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.ActivityTileBaseLabelStyle");
            // Text is resolved once here through Translate, not bound, so it is fixed when the
            // tile is built.
            title.Text = Translate(titleKey);
            title.SetDynamicResource(Label.TextColorProperty, titleColorKey);
            header.Children.Add(title);

            // CenterAndExpand lets the icon take the row's spare width and centre itself in it.
            var infoIcon = new Label
            {
                FontSize = 24,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            infoIcon.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.BaseFontIconStyle");
            infoIcon.Text = InfoIconGlyph;
            infoIcon.SetDynamicResource(Label.TextColorProperty, "Wellbeing.StepsDetails_PrimaryTextColor");

            var tap = new TapGestureRecognizer
            {
                CommandParameter = popupType,
                NumberOfTapsRequired = 1
            };
            // The command is looked up on the templated parent's BindingContext; until that
            // resolves, tapping does nothing.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new TemplateBinding("BindingContext.ActivityTileInfoIconCommand"));
            infoIcon.GestureRecognizers.Add(tap);
            header.Children.Add(infoIcon);

            return header;
        }

        /// <summary>
        /// Joins a large value span and a smaller unit span into one label; both paths are
        /// TemplateBinding paths.
        /// </summary>
        private static Label CreateValueLabel(string valuePath, string unitPath)
        {
            var label = new Label();
            label.SetDynamicResource(Label.TextColorProperty, "Wellbeing.FastActivity_Tile_PrimaryTextColor");
            label.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.ActivityTileHeaderLabelStyle");

            var valueSpan = new Span { FontAttributes = FontAttributes.Bold };
            valueSpan.SetBinding(Span.TextProperty, new TemplateBinding(valuePath));
            valueSpan.SetDynamicResource(Span.FontSizeProperty, "Wellbeing.ExtraLargeFontSize");

            var unitSpan = new Span { FontAttributes = FontAttributes.Bold };
            unitSpan.SetBinding(Span.TextProperty, new TemplateBinding(unitPath));
            unitSpan.SetDynamicResource(Span.FontSizeProperty, "Wellbeing.MediumFontSize");

            // Spans are joined with nothing between them, so any space between value and unit must
            // come from the bound text.
            var formattedText = new FormattedString();
            formattedText.Spans.Add(valueSpan);
            formattedText.Spans.Add(unitSpan);
            label.FormattedText = formattedText;

            return label;
        }

        /// <summary>
        /// The ContentView's visuals come entirely from the ControlTemplate the key resolves to.
        /// </summary>
        private static ContentView CreateImageView(string templateKey)
        {
            var view = new ContentView
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            view.SetDynamicResource(TemplatedView.ControlTemplateProperty, templateKey);
            return view;
        }

        /// <summary>
        /// ProvideValue is called with a null service provider, and the cast throws if it returns a
        /// non-string.
        /// </summary>
        private static string Translate(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }
    }
}
