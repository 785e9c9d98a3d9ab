/*
 * Builds the visual tree of the hearing activity tile, used as a control template, each time
 * LoadDataTemplate runs. A Frame wraps a grid with a header row (title plus info icon), a one-unit
 * divider, a daily progress view and an image column on the right. Text, the info command and the
 * progress view's context come through template bindings on the templated parent's BindingContext.
 * Styles, colours and the tile height come from dynamic resources, so they follow later changes to
 * the resource dictionaries.
 */
using Component.Wellbeing.NormeVan.Forms.Extensions;
using Component.Wellbeing.NormeVan.Forms.Views.Activity;
using Component.Wellbeing.NormeVan.Helper;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Resources
{
    public partial class ControlTemplates : ResourceDictionary
    {
        private sealed partial class HearingActivityTemplateLoader
        {
            internal object[] parentValues;
            internal ControlTemplates root;

            internal object LoadDataTemplate()
            {
                // Each call creates a new, separate tree, so every templated control gets its own
                // elements.
                var frame = new Frame();
                // A fresh name scope on the root keeps element names of one template instance
                // apart from those of other instances and of the page.
                NameScope.SetNameScope(frame, new NameScope());
                ((IDynamicResourceHandler)frame).SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.BaseFrameTileStyle");
                ((IDynamicResourceHandler)frame).SetDynamicResource(VisualElement.BackgroundColorProperty, "Wellbeing.Hearing_Tile_PrimaryBackgroundColor");
                ((IDynamicResourceHandler)frame).SetDynamicResource(VisualElement.HeightRequestProperty, "Wellbeing.TileHeightRequest");
                ((IDynamicResourceHandler)frame).SetDynamicResource(Frame.BorderColorProperty, "Wellbeing.Hearing_Tile_BorderColor");

                // Star widths split the width left after the 15-unit left margin in the ratio
                // 28:27:2:30, so with 174 units left the columns get 56, 54, 4 and 60. The two
                // Auto rows take their natural height and the third row gets what remains, with 5
                // units between rows.
                var grid = new Grid
                {
                    Margin = new Thickness(15.0, 10.0, 0.0, 0.0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Star }
                    },
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition { Width = new GridLength(28, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(27, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) }
                    },
                    ColumnSpacing = 0.0,
                    RowSpacing = 5.0
                };

                var headerLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Start,
                    Orientation = StackOrientation.Horizontal
                };
                // The header spans the first two columns, 55/87 of the width, leaving the narrow
                // third column and the image column clear.
                Grid.SetRow(headerLayout, 0);
                Grid.SetColumn(headerLayout, 0);
                Grid.SetColumnSpan(headerLayout, 2);

                var headerLabel = new Label { AutomationId = "TA-ActivityTileHeader" };
                ((IDynamicResourceHandler)headerLabel).SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.ActivityTileHeaderLabelStyle");
                // The path starts with BindingContext because a template binding resolves against
                // the templated parent, so this reads TileHeader from that parent's view model.
                var headerBinding = ((IMarkupExtension<BindingBase>)new TemplateBindingExtension { Path = "BindingContext.TileHeader" }).ProvideValue(null);
                headerLabel.SetBinding(Label.TextProperty, headerBinding);
                ((IDynamicResourceHandler)headerLabel).SetDynamicResource(Label.TextColorProperty, "Wellbeing.Hearing_Tile_PrimaryTextColor");
                headerLayout.Children.Add(headerLabel);

                var infoIcon = new Label
                {
                    FontSize = 24,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                ((IDynamicResourceHandler)infoIcon).SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.BaseFontIconStyle");
                ((IDynamicResourceHandler)infoIcon).SetDynamicResource(Label.TextColorProperty, "Wellbeing.Hearing_Tile_PrimaryTextColor");
                infoIcon.Text = "\ue904";
                // The tap command is taken from the parent's view model, while the parameter is
                // fixed, so the command receives HearingActivityInfo on a single tap.
                var infoCommandBinding = ((IMarkupExtension<BindingBase>)new TemplateBindingExtension { Path = "BindingContext.ActivityTileInfoIconCommand" }).ProvideValue(null);
                var infoTap = new TapGestureRecognizer();
                infoTap.SetBinding(TapGestureRecognizer.CommandProperty, infoCommandBinding);
                infoTap.CommandParameter = InfoPopupType.HearingActivityInfo;
                infoTap.NumberOfTapsRequired = 1;
                infoIcon.GestureRecognizers.Add(infoTap);
                headerLayout.Children.Add(infoIcon);
                grid.Children.Add(headerLayout);

                var divider = new BoxView { HeightRequest = 1.0 };
                Grid.SetRow(divider, 1);
                Grid.SetColumn(divider, 0);
                Grid.SetColumnSpan(divider, 2);
                // The divider colour is supplied by the project's ColorExtension as a binding
                // rather than as a dynamic resource.
                var dividerColorBinding = ((IMarkupExtension<BindingBase>)new ColorExtension { ColorKey = "Hearing_Tile_PrimaryTextColor" }).ProvideValue(null);
                divider.SetBinding(BoxView.ColorProperty, dividerColorBinding);
                grid.Children.Add(divider);

                var progressView = new ActivityDailyProgressView();
                Grid.SetRow(progressView, 2);
                Grid.SetColumn(progressView, 0);
                // The progress view spans three columns, one more than the header, so it reaches
                // into the 2-star gap beside the image.
                Grid.SetColumnSpan(progressView, 3);
                var progressBinding = ((IMarkupExtension<BindingBase>)new TemplateBindingExtension { Path = "BindingContext.DailyProgressViewModel" }).ProvideValue(null);
                // The progress view's whole BindingContext is replaced by the parent's
                // DailyProgressViewModel, so its own bindings resolve against that object.
                progressView.SetBinding(BindableObject.BindingContextProperty, progressBinding);
                grid.Children.Add(progressView);

                var imageView = new ContentView();
                Grid.SetRow(imageView, 0);
                Grid.SetColumn(imageView, 3);
                Grid.SetRowSpan(imageView, 3);
                ((IDynamicResourceHandler)imageView).SetDynamicResource(TemplatedView.ControlTemplateProperty, "Wellbeing.ActivityTileHearingImage");
                grid.Children.Add(imageView);

                // The Frame is returned as the root of the template.
                frame.Content = grid;
                return frame;
            }
        }
    }
}
