/*
 * Builds the movement menu tile in code: a styled, tappable Frame holding a three-row,
 * three-column Grid with a header, a divider, a daily progress view and an image slot. The
 * loader's LoadDataTemplate calls CreateActivityMenuTile, which builds a new tree on every call.
 * Colours come from ColorBinding keys, and text, command and child view model come from
 * TemplateBinding paths on the templated parent's BindingContext. Styles and sizes are dynamic
 * resources, so the tile follows later resource changes.
 */
using System.Diagnostics.CodeAnalysis;
using Component.Wellbeing.NormeVan.Forms.Extensions;
using Component.Wellbeing.NormeVan.Forms.Views.Activity;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Resources
{
    public partial class ControlTemplates : ResourceDictionary
    {
        private sealed partial class MovementMenuTileTemplateLoader
        {
            internal object[] parentValues;
            internal ControlTemplates root;

            /// <summary>
            /// Each call returns a new Frame, so every tile gets its own elements and name scope.
            /// </summary>
            internal object LoadDataTemplate() => CreateActivityMenuTile();
        }

        private static Frame CreateActivityMenuTile()
        {
            var frame = new Frame();
            var nameScope = new NameScope();
            // A separate NameScope per frame keeps the "ActivityTileHeader" name registration from
            // colliding when several tiles exist.
            NameScope.SetNameScope(frame, nameScope);

            frame.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.ShadowFrameTileStyle");
            frame.SetDynamicResource(VisualElement.HeightRequestProperty, "Wellbeing.MenuTileHeightRequest");
            frame.SetBinding(VisualElement.BackgroundColorProperty, ColorBinding("Movement_MenuTile_PrimaryBackgroundColor"));
            frame.SetBinding(Frame.BorderColorProperty, ColorBinding("Movement_MenuTile_BorderColor"));

            var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The path goes through the templated parent's BindingContext, so a single tap runs
            // that view model's NavigateToDashboardCommand.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, TemplateBinding("BindingContext.NavigateToDashboardCommand"));
            frame.GestureRecognizers.Add(tapGesture);

            var grid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 0d,
                RowSpacing = 5d
            };
            // The first two Auto rows size to the header and the divider, and the Star row gives
            // the rest of the height to the progress view.
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            // The star widths split the width 55:2:30 out of 87 shares; on a 348-unit-wide grid
            // that gives 220, 8 and 120 units.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(55, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });

            var headerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(15d, 15d, 0d, 0d)
            };
            Grid.SetRow(headerLayout, 0);
            Grid.SetColumn(headerLayout, 0);

            var headerLabel = new Label
            {
                AutomationId = "TA-ActivityTileHeader",
                HorizontalOptions = LayoutOptions.Start
            };
            ((INameScope)nameScope).RegisterName("ActivityTileHeader", headerLabel);
            // StyleId is filled with the registered name only if nothing has set it yet.
            if (headerLabel.StyleId == null)
            {
                headerLabel.StyleId = "ActivityTileHeader";
            }
            headerLabel.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.ActivityTileHeaderLabelStyle");
            headerLabel.SetBinding(Label.TextProperty, TemplateBinding("BindingContext.TileHeader"));
            headerLabel.SetBinding(Label.TextColorProperty, ColorBinding("Movement_MenuTile_PrimaryTextColor"));
            headerLayout.Children.Add(headerLabel);

            var iconLabel = new Label
            {
                Text = "\uE90C",
                Margin = new Thickness(0d, 5d, 0d, 0d),
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start,
                RotationY = 180d
            };
            iconLabel.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.BaseFontIconStyle");
            iconLabel.SetBinding(Label.TextColorProperty, ColorBinding("Steps_MenuTile_PrimaryTextColor"));
            iconLabel.SetDynamicResource(Label.FontSizeProperty, "Wellbeing.HeaderFontSize");
            headerLayout.Children.Add(iconLabel);

            grid.Children.Add(headerLayout);

            var divider = new BoxView
            {
                HeightRequest = 1d,
                Margin = new Thickness(15d, 0d, 0d, 0d)
            };
            Grid.SetRow(divider, 1);
            Grid.SetColumn(divider, 0);
            divider.SetBinding(BoxView.ColorProperty, ColorBinding("Movement_MenuTile_PrimaryTextColor"));
            grid.Children.Add(divider);

            var dailyProgressView = new ActivityDailyProgressView
            {
                Margin = new Thickness(15d, 0d, 0d, 0d)
            };
            Grid.SetRow(dailyProgressView, 2);
            Grid.SetColumn(dailyProgressView, 0);
            // Spanning columns 0 and 1 lets the progress view run into the narrow gap column while
            // staying clear of the image column.
            Grid.SetColumnSpan(dailyProgressView, 2);
            // The view's BindingContext becomes the child view model, so its own bindings resolve
            // against DailyProgressViewModel.
            dailyProgressView.SetBinding(BindableObject.BindingContextProperty, TemplateBinding("BindingContext.DailyProgressViewModel"));
            grid.Children.Add(dailyProgressView);

            var imageView = new ContentView();
            Grid.SetRow(imageView, 0);
            Grid.SetColumn(imageView, 2);
            // The image spans all three rows of the right column, and its ControlTemplate comes
            // from a dynamic resource, so its content can be swapped in resources.
            Grid.SetRowSpan(imageView, 3);
            imageView.SetDynamicResource(TemplatedView.ControlTemplateProperty, "Wellbeing.MainMenuMovementImage");
            grid.Children.Add(imageView);

            frame.Content = grid;
            return frame;
        }

        private static BindingBase TemplateBinding(string path)
        {
            // Calling ProvideValue on TemplateBindingExtension with a null service provider yields
            // the same binding as {TemplateBinding} in XAML, relative to the templated parent.
            return ((IMarkupExtension<BindingBase>)new TemplateBindingExtension { Path = path }).ProvideValue(null);
        }
    }
}
