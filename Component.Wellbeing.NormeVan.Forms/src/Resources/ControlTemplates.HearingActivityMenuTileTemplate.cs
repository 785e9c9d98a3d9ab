/*
 * Builds the visual tree of a hearing activity menu tile in code and returns it as a control
 * template's content. The tile is a framed grid: a header row with a label and an icon glyph, a
 * thin separator, a daily progress view, and an image column spanning every row. Style, size and
 * background come from dynamic resources, so they follow later changes to those keys, while the
 * other colors come from bindings produced by ColorExtension. Header text, the tap command and the
 * progress view's context are template bindings into the templated parent's BindingContext, so the
 * tile shows data only once it is applied to a templated control.
 */
using Component.Wellbeing.NormeVan.Forms.Extensions;
using Component.Wellbeing.NormeVan.Forms.Views.Activity;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Resources
{
    public partial class ControlTemplates : ResourceDictionary
    {
        private sealed partial class HearingActivityMenuTileTemplateLoader
        {
            internal object[] parentValues;
            internal ControlTemplates root;

            /// <summary>
            /// Creates a new element tree on every call and returns its root Frame; nothing is
            /// cached, so each templated control gets its own elements.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var tileFrame = new Frame();
                var headerLabel = new Label();

                // The name scope is attached to the frame so that the header label can be looked
                // up by the name ActivityTileHeader from within this tile.
                var nameScope = new NameScope();
                NameScope.SetNameScope(tileFrame, nameScope);
                ((INameScope)nameScope).RegisterName("ActivityTileHeader", headerLabel);
                // StyleId is given the registered name only when nothing has set it yet.
                if (headerLabel.StyleId == null)
                {
                    headerLabel.StyleId = "ActivityTileHeader";
                }

                tileFrame.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.ShadowFrameTileStyle");
                tileFrame.SetDynamicResource(VisualElement.HeightRequestProperty, "Wellbeing.MenuTileHeightRequest");
                tileFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "Wellbeing.Hearing_MenuTile_PrimaryBackgroundColor");
                tileFrame.SetBinding(Frame.BorderColorProperty, CreateColorBinding("Hearing_MenuTile_BorderColor"));

                var tapGesture = new TapGestureRecognizer();
                // TemplateBinding resolves against the templated parent, so the command is read
                // from that parent's BindingContext rather than the frame's.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new TemplateBinding("BindingContext.NavigateToDashboardCommand"));
                tapGesture.NumberOfTapsRequired = 1;
                tileFrame.GestureRecognizers.Add(tapGesture);

                // Two auto rows size to the header and separator, and the star row takes the
                // remaining height. Columns split width 55:2:30; for example, 174 units of width
                // gives 110, 4 and 60.
                var tileGrid = new Grid
                {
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
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    ColumnSpacing = 0d,
                    RowSpacing = 5d
                };

                var headerStack = new StackLayout();
                Grid.SetRow(headerStack, 0);
                Grid.SetColumn(headerStack, 0);
                headerStack.Orientation = StackOrientation.Horizontal;
                // The left margin of 15 matches the separator and progress view, so the header,
                // line and progress view share one left edge.
                headerStack.Margin = new Thickness(15d, 15d, 0d, 0d);

                headerLabel.AutomationId = "TA-ActivityTileHeader";
                headerLabel.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.ActivityTileHeaderLabelStyle");
                headerLabel.SetBinding(Label.TextProperty, new TemplateBinding("BindingContext.TileHeader"));
                headerLabel.SetBinding(Label.TextColorProperty, CreateColorBinding("Hearing_MenuTile_PrimaryTextColor"));
                headerLabel.HorizontalOptions = LayoutOptions.Start;
                headerStack.Children.Add(headerLabel);

                var iconLabel = new Label();
                iconLabel.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.BaseFontIconStyle");
                iconLabel.Text = "\uE90C";
                iconLabel.SetBinding(Label.TextColorProperty, CreateColorBinding("Steps_MenuTile_PrimaryTextColor"));
                iconLabel.SetDynamicResource(Label.FontSizeProperty, "Wellbeing.HeaderFontSize");
                iconLabel.Margin = new Thickness(0d, 5d, 0d, 0d);
                iconLabel.HorizontalTextAlignment = TextAlignment.Start;
                iconLabel.HorizontalOptions = LayoutOptions.Start;
                // Rotating 180 degrees around the Y axis shows the glyph mirrored horizontally.
                iconLabel.RotationY = 180d;
                headerStack.Children.Add(iconLabel);
                tileGrid.Children.Add(headerStack);

                var separator = new BoxView();
                Grid.SetRow(separator, 1);
                // A one-unit-high box in column 0 draws a line under the header only, not under
                // the image.
                separator.HeightRequest = 1d;
                Grid.SetColumn(separator, 0);
                separator.Margin = new Thickness(15d, 0d, 0d, 0d);
                separator.SetBinding(BoxView.ColorProperty, CreateColorBinding("Hearing_MenuTile_PrimaryTextColor"));
                tileGrid.Children.Add(separator);

                var dailyProgressView = new ActivityDailyProgressView();
                Grid.SetRow(dailyProgressView, 2);
                Grid.SetColumn(dailyProgressView, 0);
                dailyProgressView.Margin = new Thickness(15d, 0d, 0d, 0d);
                // Spanning columns 0 and 1 lets the progress view use the narrow gap column but
                // stops it at the image column.
                Grid.SetColumnSpan(dailyProgressView, 2);
                // The progress view receives its own BindingContext, the parent's
                // DailyProgressViewModel, so its bindings resolve against that object instead of
                // the tile's context.
                dailyProgressView.SetBinding(BindableObject.BindingContextProperty, new TemplateBinding("BindingContext.DailyProgressViewModel"));
                tileGrid.Children.Add(dailyProgressView);

                var imageView = new ContentView();
                Grid.SetRow(imageView, 0);
                Grid.SetColumn(imageView, 2);
                // Spanning all three rows makes the image fill the full tile height in the right
                // column; its content is whatever control template the resource key provides.
                Grid.SetRowSpan(imageView, 3);
                imageView.SetDynamicResource(TemplatedView.ControlTemplateProperty, "Wellbeing.MainMenuHearingImage");
                tileGrid.Children.Add(imageView);

                tileFrame.Content = tileGrid;
                return tileFrame;
            }

            /// <summary>
            /// Turns a color resource key into a binding by calling ColorExtension's ProvideValue
            /// directly instead of going through XAML parsing.
            /// </summary>
            private static BindingBase CreateColorBinding(string colorKey)
            {
                var colorExtension = new ColorExtension { ColorKey = colorKey };
                return ((IMarkupExtension<BindingBase>)colorExtension).ProvideValue(null);
            }
        }
    }
}
