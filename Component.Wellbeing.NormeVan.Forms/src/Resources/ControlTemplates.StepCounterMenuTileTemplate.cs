/*
 * Builds the visual tree for a step-counter menu tile in code. The tree is a styled Frame holding
 * a three-row grid with a header (text plus icon), a one-unit separator line, a daily progress
 * view and, on the right, an image slot spanning the whole height. Colors come from ColorBinding,
 * which wraps the ColorExtension markup extension for a named key. Text, the tap command and the
 * progress view's data come from ParentBinding, which template-binds to properties under the
 * templated parent's BindingContext.
 */
using Component.Wellbeing.NormeVan.Forms.Extensions;
using Component.Wellbeing.NormeVan.Forms.Views.StepCounter;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Resources {
    public partial class ControlTemplates : global::Xamarin.Forms.ResourceDictionary {

        private sealed partial class StepCounterMenuTileTemplateLoader {
            internal object[] parentValues;
            internal ControlTemplates root;

            /// <summary>
            /// Each call creates fresh element instances and returns the Frame as the root, so
            /// every tile gets its own tree.
            /// </summary>
            internal object LoadDataTemplate() {
                var frame = new Frame();
                frame.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.ShadowFrameTileStyle");
                frame.SetDynamicResource(VisualElement.HeightRequestProperty, "Wellbeing.MenuTileHeightRequest");
                frame.SetBinding(VisualElement.BackgroundColorProperty, ColorBinding("Steps_MenuTile_PrimaryBackgroundColor"));
                frame.SetBinding(Frame.BorderColorProperty, ColorBinding("Steps_MenuTile_BorderColor"));

                var tapGesture = new TapGestureRecognizer();
                // The command is read from the templated parent's BindingContext, so tapping works
                // only when that context exposes NavigateToDashboardCommand; one tap is required
                // to fire it.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, ParentBinding("BindingContext.NavigateToDashboardCommand"));
                tapGesture.SetValue(TapGestureRecognizer.NumberOfTapsRequiredProperty, 1);
                frame.GestureRecognizers.Add(tapGesture);

                var grid = new Grid();
                // Rows are header and separator sized to their content, with the progress view
                // taking the rest. The star columns split the width 55:2:30; for an 870-unit-wide
                // grid that gives 550, 20 and 300, since column spacing is zero.
                grid.SetValue(Grid.RowDefinitionsProperty, (new RowDefinitionCollectionTypeConverter()).ConvertFromInvariantString("Auto,Auto,*"));
                grid.SetValue(Grid.ColumnDefinitionsProperty, (new ColumnDefinitionCollectionTypeConverter()).ConvertFromInvariantString("55*,2*,30*"));
                grid.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
                grid.SetValue(Grid.ColumnSpacingProperty, 0.0);
                grid.SetValue(Grid.RowSpacingProperty, 5.0);

                var headerLayout = new StackLayout();
                headerLayout.SetValue(Grid.RowProperty, 0);
                headerLayout.SetValue(Grid.ColumnProperty, 0);
                headerLayout.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
                // Only left and top are inset by 15, which lines the header up with the separator
                // and progress view, both inset 15 on the left.
                headerLayout.SetValue(View.MarginProperty, new Thickness(15, 15, 0, 0));

                var headerLabel = new Label();
                headerLabel.SetValue(Element.AutomationIdProperty, "TA-ActivityTileHeader");
                headerLabel.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.ActivityTileHeaderLabelStyle");
                headerLabel.SetBinding(Label.TextProperty, ParentBinding("BindingContext.TileHeader"));
                headerLabel.SetBinding(Label.TextColorProperty, ColorBinding("Steps_MenuTile_PrimaryTextColor"));
                headerLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
                headerLayout.Children.Add(headerLabel);

                var iconLabel = new Label();
                iconLabel.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.BaseFontIconStyle");
                iconLabel.SetValue(Label.TextProperty, "\uE90C");
                iconLabel.SetBinding(Label.TextColorProperty, ColorBinding("Steps_MenuTile_PrimaryTextColor"));
                iconLabel.SetDynamicResource(Label.FontSizeProperty, "Wellbeing.HeaderFontSize");
                iconLabel.SetValue(View.MarginProperty, new Thickness(0, 5, 0, 0));
                iconLabel.SetValue(Label.HorizontalTextAlignmentProperty, (new TextAlignmentConverter()).ConvertFromInvariantString("Start"));
                iconLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
                // Rotating 180 degrees around the Y axis mirrors the icon glyph horizontally.
                iconLabel.SetValue(VisualElement.RotationYProperty, 180.0);
                headerLayout.Children.Add(iconLabel);
                grid.Children.Add(headerLayout);

                var separator = new BoxView();
                separator.SetValue(Grid.RowProperty, 1);
                separator.SetValue(Grid.ColumnProperty, 0);
                separator.SetValue(View.MarginProperty, new Thickness(15, 0, 0, 0));
                // A height of 1 turns the BoxView into a thin rule under the header, colored like
                // the header text.
                separator.SetValue(VisualElement.HeightRequestProperty, 1.0);
                separator.SetBinding(BoxView.ColorProperty, ColorBinding("Steps_MenuTile_PrimaryTextColor"));
                grid.Children.Add(separator);

                var progressView = new StepCounterDailyProgressView();
                progressView.SetValue(Grid.RowProperty, 2);
                progressView.SetValue(Grid.ColumnProperty, 0);
                progressView.SetValue(View.MarginProperty, new Thickness(15, 0, 0, 0));
                // Spanning two columns lets the progress view use the narrow 2* gutter as well,
                // stopping at the image column.
                progressView.SetValue(Grid.ColumnSpanProperty, 2);
                // The progress view's own BindingContext becomes DailyProgressViewModel, so its
                // inner bindings resolve against that object rather than the tile's context.
                progressView.SetBinding(BindableObject.BindingContextProperty, ParentBinding("BindingContext.DailyProgressViewModel"));
                grid.Children.Add(progressView);

                var imageView = new ContentView();
                imageView.SetValue(Grid.RowProperty, 0);
                imageView.SetValue(Grid.ColumnProperty, 2);
                // The image slot covers all three rows in the right-hand column, and its content
                // comes from a dynamic ControlTemplate resource.
                imageView.SetValue(Grid.RowSpanProperty, 3);
                imageView.SetDynamicResource(TemplatedView.ControlTemplateProperty, "Wellbeing.MainMenuStepsImage");
                grid.Children.Add(imageView);

                frame.SetValue(ContentView.ContentProperty, grid);
                return frame;
            }

            private static BindingBase ColorBinding(string colorKey) {
                // The markup extension is evaluated directly in code with a null service provider,
                // and the resulting BindingBase is applied to a color property.
                return ((IMarkupExtension<BindingBase>)new ColorExtension { ColorKey = colorKey }).ProvideValue(null);
            }

            private static BindingBase ParentBinding(string path) {
                // The path is resolved relative to the templated parent, so "BindingContext.X"
                // reads X from that parent's binding context.
                return ((IMarkupExtension<BindingBase>)new TemplateBindingExtension { Path = path }).ProvideValue(null);
            }
        }
    }
}
