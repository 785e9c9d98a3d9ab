/*
 * Builds in code the visual tree for the movement activity menu tile: a styled Frame holding a
 * three-row, four-column Grid with a header (title label and tappable info icon), a divider, a
 * daily progress view and an image column that spans all rows. The nested loader's
 * LoadDataTemplate hands off to the static builder, which creates new controls on every call.
 * Colors come from ColorExtension bindings, and text, command and sub view model come from
 * template bindings to the templated parent's BindingContext. Both kinds of binding are produced
 * by the two small helpers at the end.
 */
using System.Diagnostics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Component.Wellbeing.NormeVan.Forms.Views.Activity;
using Component.Wellbeing.NormeVan.Forms.Converters;
using Component.Wellbeing.NormeVan.Forms.Extensions;
using Component.Wellbeing.NormeVan.Forms.Views.StepCounter;
using Component.Core.Forms.CustomControls;
using Component.Wellbeing.NormeVan.Forms.Views.SocialActivity;
using Component.Wellbeing.NormeVan.Helper;

namespace Component.Wellbeing.NormeVan.Forms.Resources
{
    public partial class ControlTemplates : ResourceDictionary
    {
        private sealed partial class PhysicalActivityTemplateLoader
        {
            /// <summary>
            /// Creates a whole new frame and its children on each call, so no control instance is
            /// shared between tiles.
            /// </summary>
            internal object LoadDataTemplate() => LoadActivityTileTemplate();
        }

        private static object LoadActivityTileTemplate()
        {
            var frame = new Frame();
            // Style and height are dynamic resources, so they follow later changes to those
            // resource keys instead of being fixed when the tile is built.
            frame.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.BaseFrameTileStyle");
            frame.SetDynamicResource(VisualElement.HeightRequestProperty, "Wellbeing.MenuTileHeightRequest");
            frame.SetBinding(VisualElement.BackgroundColorProperty, ColorBinding("Movement_MenuTile_PrimaryBackgroundColor"));
            frame.SetBinding(Frame.BorderColorProperty, ColorBinding("ModerateActivity_Tile_BorderColor"));

            // The star widths are 28:27:2:30, 87 parts in all. Columns 0–1 hold 55/87 of the width
            // for the header and divider, the progress view gets 57/87 across columns 0–2, and the
            // image column gets 30/87. The margin is only on the left and top.
            var grid = new Grid
            {
                Margin = new Thickness(15, 15, 0, 0),
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = new GridLength(28, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(27, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) }
                },
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 0,
                RowSpacing = 5
            };

            var headerLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal
            };
            // The header spans columns 0 and 1 only, which leaves column 3 free for the image.
            Grid.SetRow(headerLayout, 0);
            Grid.SetColumn(headerLayout, 0);
            Grid.SetColumnSpan(headerLayout, 2);

            var headerLabel = new Label { AutomationId = "TA-ActivityTileHeader" };
            headerLabel.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.ActivityTileHeaderLabelStyle");
            headerLabel.SetBinding(Label.TextProperty, TemplatedBinding("BindingContext.TileHeader"));
            headerLabel.SetDynamicResource(Label.TextColorProperty, "Wellbeing.Hearing_Tile_PrimaryTextColor");
            headerLayout.Children.Add(headerLabel);

            var infoIcon = new Label
            {
                FontSize = 24,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            infoIcon.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.BaseFontIconStyle");
            infoIcon.SetDynamicResource(Label.TextColorProperty, "Wellbeing.Hearing_Tile_PrimaryTextColor");
            infoIcon.Text = "\uE904";

            // The command receives InfoPopupType.MovementInfo, which lets one shared info command
            // serve several tiles.
            var infoTap = new TapGestureRecognizer
            {
                CommandParameter = InfoPopupType.MovementInfo,
                NumberOfTapsRequired = 1
            };
            // The command is read from the templated parent's BindingContext, so the info action
            // is set by the view model and not by the tile.
            infoTap.SetBinding(TapGestureRecognizer.CommandProperty, TemplatedBinding("BindingContext.ActivityTileInfoIconCommand"));
            infoIcon.GestureRecognizers.Add(infoTap);
            headerLayout.Children.Add(infoIcon);
            grid.Children.Add(headerLayout);

            var divider = new BoxView
            {
                HeightRequest = 1,
                Margin = new Thickness(0)
            };
            Grid.SetRow(divider, 1);
            // The divider spans the same two columns as the header, so it lines up under the
            // header.
            Grid.SetColumnSpan(divider, 2);
            Grid.SetColumn(divider, 0);
            divider.SetBinding(BoxView.ColorProperty, ColorBinding("Movement_MenuTile_PrimaryTextColor"));
            grid.Children.Add(divider);

            var progressView = new ActivityDailyProgressView();
            Grid.SetRow(progressView, 2);
            Grid.SetColumn(progressView, 0);
            Grid.SetColumnSpan(progressView, 3);
            // This replaces the progress view's BindingContext with the nested view model, so its
            // own bindings resolve against DailyProgressViewModel rather than the tile's view
            // model.
            progressView.SetBinding(BindableObject.BindingContextProperty, TemplatedBinding("BindingContext.DailyProgressViewModel"));
            grid.Children.Add(progressView);

            var imageView = new ContentView();
            Grid.SetRow(imageView, 0);
            Grid.SetColumn(imageView, 3);
            Grid.SetRowSpan(imageView, 3);
            // The image is given as a ControlTemplate resource, so it can be changed through
            // resources without rebuilding the tile.
            imageView.SetDynamicResource(TemplatedView.ControlTemplateProperty, "Wellbeing.MainMenuMovementImage");
            grid.Children.Add(imageView);

            frame.Content = grid;
            return frame;
        }

        /// <summary>
        /// Wraps the key in a ColorExtension and calls ProvideValue with a null service provider,
        /// because no XAML parser context exists when the tree is built in code.
        /// </summary>
        private static BindingBase ColorBinding(string colorKey)
        {
            IMarkupExtension<BindingBase> extension = new ColorExtension { ColorKey = colorKey };
            return extension.ProvideValue(null);
        }

        /// <summary>
        /// Template bindings resolve against the templated parent, so a path such as
        /// "BindingContext.TileHeader" reads TileHeader from that parent's binding context.
        /// </summary>
        private static BindingBase TemplatedBinding(string path)
        {
            IMarkupExtension<BindingBase> extension = new TemplateBindingExtension { Path = path };
            return extension.ProvideValue(null);
        }
    }
}
