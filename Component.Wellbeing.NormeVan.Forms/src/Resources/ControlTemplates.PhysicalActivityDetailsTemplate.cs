/*
 * Builds, in code, one tile for an activity summary: a Frame holding a grid whose left column
 * shows two titled minute counts and whose right column shows an illustration beside each. The
 * titles come from the translation keys for moderate and fast activity. Styles, colours and font
 * sizes are looked up as dynamic resources by key, so they follow whatever resource dictionaries
 * are in scope when the tile is shown. Minute values and the info-icon command come through
 * template bindings on the templated parent's BindingContext, so the host control must expose
 * those paths. Both info icons share one command and differ only in the InfoPopupType they pass.
 */
using Component.Wellbeing.NormeVan.Forms.Extensions;
using Component.Wellbeing.NormeVan.Helper;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Resources
{
    public partial class ControlTemplates : ResourceDictionary
    {
        private sealed partial class PhysicalActivityDetailsTemplateLoader
        {
            internal object[] parentValues;
            internal ControlTemplates root;

            /// <summary>
            /// Builds a new visual tree on each call and returns its root Frame as object; nothing
            /// is cached, so every templated control receives its own copy.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var tile = new Frame();
                // Gives each tile instance its own name scope, so element names registered inside
                // one instance cannot collide with those of another instance.
                NameScope.SetNameScope(tile, new NameScope());
                // SetDynamicResource resolves the key through the element's ancestors once it is
                // parented and reapplies the value whenever that resource changes, rather than
                // copying a value now.
                tile.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.BaseFrameTileStyle");
                tile.SetDynamicResource(VisualElement.HeightRequestProperty, "Wellbeing.TileHeightRequest");
                tile.SetDynamicResource(Frame.BorderColorProperty, "Wellbeing.FastActivity_Tile_BorderColor");
                tile.SetDynamicResource(VisualElement.BackgroundColorProperty, "Wellbeing.FastActivity_Tile_SecondaryTextColor");

                // Star widths split the width 75:25, that is 3:1: with 320 units of width inside
                // the 15-unit margin, column 0 gets 240 and column 1 gets 80. The four Auto rows
                // size to their content, and RowSpacing 0 stacks them with no gap.
                var grid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(75, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    Margin = new Thickness(15.0),
                    RowSpacing = 0.0
                };

                // Moderate activity title with info icon
                var moderateHeader = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Start,
                    Orientation = StackOrientation.Horizontal
                };
                // Rows 0 and 1 hold the moderate title and its minutes; rows 2 and 3 repeat the
                // same layout for fast activity.
                Grid.SetRow(moderateHeader, 0);
                Grid.SetColumn(moderateHeader, 0);

                // The translation is resolved once, here, with no service provider, and assigned
                // as plain text rather than bound.
                var moderateTitle = new Label
                {
                    Text = (string)((IMarkupExtension)new TranslateExtension { Text = "WellbeingNormeVan_Activity_Moderate_Tile_Title" }).ProvideValue(null),
                    FontAttributes = FontAttributes.None
                };
                moderateTitle.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.ActivityTileBaseLabelStyle");
                moderateTitle.SetDynamicResource(Label.TextColorProperty, "Wellbeing.FastActivity_Tile_PrimaryTextColor");
                moderateHeader.Children.Add(moderateTitle);

                // FontSize 24 is a local value, so it takes precedence over any FontSize setter in
                // Wellbeing.BaseFontIconStyle, while the style still supplies the rest. The same
                // glyph is used for both icons.
                var moderateInfoIcon = new Label
                {
                    FontSize = 24,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Text = "\uE904"
                };
                moderateInfoIcon.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.BaseFontIconStyle");
                moderateInfoIcon.SetDynamicResource(Label.TextColorProperty, "Wellbeing.FastActivity_Tile_PrimaryTextColor");
                // A single tap invokes the shared command with InfoPopupType.ModerateActivity as
                // its parameter, which is how that command can tell this icon from the
                // fast-activity one.
                var moderateInfoTap = new TapGestureRecognizer
                {
                    CommandParameter = InfoPopupType.ModerateActivity,
                    NumberOfTapsRequired = 1
                };
                // TemplateBinding resolves against the templated parent, so this path reads
                // ActivityTileInfoIconCommand from the host control's BindingContext; if that
                // property is absent, the recognizer has no command to run.
                moderateInfoTap.SetBinding(TapGestureRecognizer.CommandProperty, new TemplateBinding("BindingContext.ActivityTileInfoIconCommand"));
                moderateInfoIcon.GestureRecognizers.Add(moderateInfoTap);
                moderateHeader.Children.Add(moderateInfoIcon);
                grid.Children.Add(moderateHeader);

                // Moderate activity minutes
                var moderateProgress = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                Grid.SetRow(moderateProgress, 1);
                Grid.SetColumn(moderateProgress, 0);

                var moderateMinutes = new Label
                {
                    AutomationId = "TA-TodayActivity"
                };
                moderateMinutes.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.ActivityTileDailyProgressLabelStyle");
                // Reads TotalMinutes through the host's BindingContext; if
                // DailyModerateMovementDisplayViewModel is null, the binding cannot resolve and
                // the label shows no text.
                moderateMinutes.SetBinding(Label.TextProperty, new TemplateBinding("BindingContext.DailyModerateMovementDisplayViewModel.TotalMinutes"));
                moderateMinutes.SetDynamicResource(Label.TextColorProperty, "Wellbeing.FastActivity_Tile_PrimaryTextColor");
                // The count uses the extra-large size and its unit the default size; both are
                // dynamic resources, which take precedence over any FontSize the shared label
                // style sets.
                moderateMinutes.SetDynamicResource(Label.FontSizeProperty, "Wellbeing.ExtraLargeFontSize");
                moderateProgress.Children.Add(moderateMinutes);

                // The 15-unit top margin drops the abbreviation below the top of the larger
                // minutes label beside it in the horizontal stack.
                var moderateUnit = new Label
                {
                    AutomationId = "TA-TodayActivity",
                    Margin = new Thickness(0.0, 15.0, 0.0, 0.0)
                };
                moderateUnit.SetBinding(Label.TextProperty, new TemplateBinding("BindingContext.DailyModerateMovementDisplayViewModel.MinutesAbbreviation"));
                moderateUnit.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.ActivityTileDailyProgressLabelStyle");
                moderateUnit.SetDynamicResource(Label.TextColorProperty, "Wellbeing.FastActivity_Tile_PrimaryTextColor");
                moderateUnit.SetDynamicResource(Label.FontSizeProperty, "Wellbeing.DefaultFontSize");
                moderateProgress.Children.Add(moderateUnit);
                grid.Children.Add(moderateProgress);

                // Fast activity title with info icon
                var fastHeader = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Start,
                    Orientation = StackOrientation.Horizontal
                };
                // The fast-activity section mirrors the moderate one; only the translation key,
                // the InfoPopupType value and the view-model path differ.
                Grid.SetRow(fastHeader, 2);
                Grid.SetColumn(fastHeader, 0);

                var fastTitle = new Label
                {
                    Text = (string)((IMarkupExtension)new TranslateExtension { Text = "WellbeingNormeVan_Activity_Fast_Tile_Title" }).ProvideValue(null),
                    FontAttributes = FontAttributes.None
                };
                fastTitle.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.ActivityTileBaseLabelStyle");
                fastTitle.SetDynamicResource(Label.TextColorProperty, "Wellbeing.FastActivity_Tile_PrimaryTextColor");
                fastHeader.Children.Add(fastTitle);

                var fastInfoIcon = new Label
                {
                    FontSize = 24,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Text = "\uE904"
                };
                fastInfoIcon.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.BaseFontIconStyle");
                fastInfoIcon.SetDynamicResource(Label.TextColorProperty, "Wellbeing.FastActivity_Tile_PrimaryTextColor");
                var fastInfoTap = new TapGestureRecognizer
                {
                    CommandParameter = InfoPopupType.FastActivity,
                    NumberOfTapsRequired = 1
                };
                fastInfoTap.SetBinding(TapGestureRecognizer.CommandProperty, new TemplateBinding("BindingContext.ActivityTileInfoIconCommand"));
                fastInfoIcon.GestureRecognizers.Add(fastInfoTap);
                fastHeader.Children.Add(fastInfoIcon);
                grid.Children.Add(fastHeader);

                // Fast activity minutes
                var fastProgress = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                Grid.SetRow(fastProgress, 3);
                Grid.SetColumn(fastProgress, 0);

                var fastMinutes = new Label
                {
                    AutomationId = "TA-TodayActivity"
                };
                // Bound to DailyFastMovementDisplayViewModel, the counterpart of the moderate view
                // model used in rows 0 and 1.
                fastMinutes.SetBinding(Label.TextProperty, new TemplateBinding("BindingContext.DailyFastMovementDisplayViewModel.TotalMinutes"));
                fastMinutes.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.ActivityTileDailyProgressLabelStyle");
                fastMinutes.SetDynamicResource(Label.TextColorProperty, "Wellbeing.FastActivity_Tile_PrimaryTextColor");
                fastMinutes.SetDynamicResource(Label.FontSizeProperty, "Wellbeing.ExtraLargeFontSize");
                fastProgress.Children.Add(fastMinutes);

                var fastUnit = new Label
                {
                    AutomationId = "TA-TodayActivity",
                    Margin = new Thickness(0.0, 15.0, 0.0, 0.0)
                };
                fastUnit.SetBinding(Label.TextProperty, new TemplateBinding("BindingContext.DailyFastMovementDisplayViewModel.MinutesAbbreviation"));
                fastUnit.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.ActivityTileDailyProgressLabelStyle");
                fastUnit.SetDynamicResource(Label.TextColorProperty, "Wellbeing.FastActivity_Tile_PrimaryTextColor");
                fastUnit.SetDynamicResource(Label.FontSizeProperty, "Wellbeing.DefaultFontSize");
                fastProgress.Children.Add(fastUnit);
                grid.Children.Add(fastProgress);

                // Illustrations
                var moderateImage = new ContentView
                {
                    Margin = new Thickness(7.0, 0.0, 0.0, 0.0),
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                // Each illustration sits in column 1 and spans two rows, so it lines up beside its
                // own section's title and minutes; the 7-unit left margin applies only to the
                // moderate image.
                Grid.SetRow(moderateImage, 0);
                Grid.SetColumn(moderateImage, 1);
                Grid.SetRowSpan(moderateImage, 2);
                // The illustration is a ContentView whose control template comes from the resource
                // dictionaries, so whatever template that key holds is drawn here.
                moderateImage.SetDynamicResource(TemplatedView.ControlTemplateProperty, "Wellbeing.ActivityTileModerateMovementImage");
                grid.Children.Add(moderateImage);

                var fastImage = new ContentView
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetRow(fastImage, 2);
                Grid.SetColumn(fastImage, 1);
                Grid.SetRowSpan(fastImage, 2);
                fastImage.SetDynamicResource(TemplatedView.ControlTemplateProperty, "Wellbeing.ActivityTileFastMovementImage");
                grid.Children.Add(fastImage);

                // The grid becomes the Frame's single child; the Frame, carrying the tile style,
                // height and colours, is what the caller receives.
                tile.Content = grid;
                return tile;
            }
        }
    }
}
