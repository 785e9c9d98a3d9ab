/*
 * Builds the visual tree for a step-activity tile: a Frame holding a Grid with a header row (title
 * plus a tappable info icon), a thin separator, a daily progress view, and a picture area down the
 * right side. StepCounterTemplateLoader passes the work to its owning ControlTemplates through
 * root, so root must be set before LoadDataTemplate runs. Data comes from the templated parent's
 * BindingContext through TemplateBinding. Styles, sizes and colors come from dynamic resources, so
 * they update when those resources change at runtime.
 */
# pragma warning disable

namespace Component.Wellbeing.NormeVan.Forms.Resources
{
	public partial class ControlTemplates : global::Xamarin.Forms.ResourceDictionary
	{
		private sealed partial class StepCounterTemplateLoader
		{
			internal object[] parentValues;
			/// <summary>
			/// Owning dictionary whose builder method is called; if it is null, LoadDataTemplate
			/// throws a NullReferenceException.
			/// </summary>
			internal ControlTemplates root;

			/// <summary>
			/// Each call builds a fresh, independent tile tree, since nothing is cached between
			/// calls.
			/// </summary>
			internal object LoadDataTemplate() => root.LoadActivityStepsTileTemplate();
		}

		private object LoadActivityStepsTileTemplate()
		{
			var tileFrame = new global::Xamarin.Forms.Frame();
			// Each tile gets its own name scope on its frame, so the header name registered below
			// does not collide across tile instances.
			var nameScope = new global::Xamarin.Forms.Internals.NameScope();
			global::Xamarin.Forms.Internals.NameScope.SetNameScope(tileFrame, nameScope);

			var tileHeader = new global::Xamarin.Forms.Label();
			((global::Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("ActivityTileHeader", tileHeader);
			// Copies the registered name into StyleId only while StyleId is still unset, keeping
			// any value assigned earlier.
			if (tileHeader.StyleId == null)
			{
				tileHeader.StyleId = "ActivityTileHeader";
			}

			tileFrame.SetDynamicResource(global::Xamarin.Forms.VisualElement.StyleProperty, "Wellbeing.BaseFrameTileStyle");
			tileFrame.SetDynamicResource(global::Xamarin.Forms.VisualElement.HeightRequestProperty, "Wellbeing.TileHeightRequest");
			tileFrame.SetDynamicResource(global::Xamarin.Forms.Frame.BorderColorProperty, "Wellbeing.StepsDetails_Tile_BorderColor");
			tileFrame.SetDynamicResource(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, "Wellbeing.StepsDetails_SecondaryTextColor");

			// Star widths 28, 27, 2 and 30 total 87 shares, so a grid 348 units wide gives columns
			// of 112, 108, 8 and 120.
			var cardGrid = new global::Xamarin.Forms.Grid
			{
				// Offsets the content 15 units from the left and top only, leaving the right and
				// bottom edges flush.
				Margin = new global::Xamarin.Forms.Thickness(15, 15, 0, 0),
				HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand,
				ColumnSpacing = 0,
				RowDefinitions =
				{
					new global::Xamarin.Forms.RowDefinition { Height = global::Xamarin.Forms.GridLength.Auto },
					new global::Xamarin.Forms.RowDefinition { Height = global::Xamarin.Forms.GridLength.Auto },
					new global::Xamarin.Forms.RowDefinition { Height = global::Xamarin.Forms.GridLength.Auto }
				},
				ColumnDefinitions =
				{
					new global::Xamarin.Forms.ColumnDefinition { Width = new global::Xamarin.Forms.GridLength(28, global::Xamarin.Forms.GridUnitType.Star) },
					new global::Xamarin.Forms.ColumnDefinition { Width = new global::Xamarin.Forms.GridLength(27, global::Xamarin.Forms.GridUnitType.Star) },
					new global::Xamarin.Forms.ColumnDefinition { Width = new global::Xamarin.Forms.GridLength(2, global::Xamarin.Forms.GridUnitType.Star) },
					new global::Xamarin.Forms.ColumnDefinition { Width = new global::Xamarin.Forms.GridLength(30, global::Xamarin.Forms.GridUnitType.Star) }
				},
				RowSpacing = 5
			};

			var headerLayout = new global::Xamarin.Forms.StackLayout
			{
				HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start,
				Orientation = global::Xamarin.Forms.StackOrientation.Horizontal
			};
			global::Xamarin.Forms.Grid.SetRow(headerLayout, 0);
			global::Xamarin.Forms.Grid.SetColumn(headerLayout, 0);
			// Header covers columns 0 and 1, leaving the narrow gap column and the picture column
			// free.
			global::Xamarin.Forms.Grid.SetColumnSpan(headerLayout, 2);

			tileHeader.AutomationId = "TA-ActivityTileHeader";
			tileHeader.SetDynamicResource(global::Xamarin.Forms.VisualElement.StyleProperty, "Wellbeing.ActivityTileHeaderLabelStyle");
			// TemplateBinding reads TileHeader from the templated parent's BindingContext, not
			// from the frame's own context.
			tileHeader.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.TemplateBinding("BindingContext.TileHeader"));
			tileHeader.SetDynamicResource(global::Xamarin.Forms.Label.TextColorProperty, "Wellbeing.StepsDetails_PrimaryTextColor");
			headerLayout.Children.Add(tileHeader);

			var infoIcon = new global::Xamarin.Forms.Label
			{
				FontSize = 24,
				HorizontalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand
			};
			infoIcon.SetDynamicResource(global::Xamarin.Forms.VisualElement.StyleProperty, "Wellbeing.BaseFontIconStyle");
			infoIcon.Text = "\ue904";
			infoIcon.SetDynamicResource(global::Xamarin.Forms.Label.TextColorProperty, "Wellbeing.StepsDetails_PrimaryTextColor");

			var infoTap = new global::Xamarin.Forms.TapGestureRecognizer();
			// A single tap runs the parent's ActivityTileInfoIconCommand with StepCounterInfo as
			// its parameter.
			infoTap.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandProperty, new global::Xamarin.Forms.TemplateBinding("BindingContext.ActivityTileInfoIconCommand"));
			infoTap.CommandParameter = global::Component.Wellbeing.NormeVan.Helper.InfoPopupType.StepCounterInfo;
			infoTap.NumberOfTapsRequired = 1;
			infoIcon.GestureRecognizers.Add(infoTap);
			headerLayout.Children.Add(infoIcon);
			cardGrid.Children.Add(headerLayout);

			var separator = new global::Xamarin.Forms.BoxView();
			global::Xamarin.Forms.Grid.SetRow(separator, 1);
			global::Xamarin.Forms.Grid.SetColumn(separator, 0);
			global::Xamarin.Forms.Grid.SetColumnSpan(separator, 2);
			separator.HeightRequest = 1;
			var separatorColor = new global::Component.Wellbeing.NormeVan.Forms.Extensions.ColorExtension
			{
				ColorKey = "Steps_MenuTile_PrimaryTextColor"
			};
			// The color extension yields a BindingBase for the given key, which is applied as a
			// binding on Color rather than as a fixed value.
			separator.SetBinding(global::Xamarin.Forms.BoxView.ColorProperty, ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)separatorColor).ProvideValue(null));
			cardGrid.Children.Add(separator);

			var dailyProgress = new global::Component.Wellbeing.NormeVan.Forms.Views.StepCounter.StepCounterDailyProgressView();
			global::Xamarin.Forms.Grid.SetRow(dailyProgress, 2);
			global::Xamarin.Forms.Grid.SetColumn(dailyProgress, 0);
			// Progress spans three columns (0–2), one more than the header, so it extends into the
			// 2-star gap column.
			global::Xamarin.Forms.Grid.SetColumnSpan(dailyProgress, 3);
			// Rebinds the progress view's own BindingContext to the parent's
			// DailyProgressViewModel, so that view's bindings resolve against that sub-model.
			dailyProgress.SetBinding(global::Xamarin.Forms.BindableObject.BindingContextProperty, new global::Xamarin.Forms.TemplateBinding("BindingContext.DailyProgressViewModel"));
			cardGrid.Children.Add(dailyProgress);

			var stepsImage = new global::Xamarin.Forms.ContentView
			{
				HorizontalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand,
				VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand
			};
			global::Xamarin.Forms.Grid.SetRow(stepsImage, 0);
			global::Xamarin.Forms.Grid.SetColumn(stepsImage, 3);
			global::Xamarin.Forms.Grid.SetRowSpan(stepsImage, 3);
			// Picture content comes from a control template resource, so changing that resource
			// changes the picture without touching this tile.
			stepsImage.SetDynamicResource(global::Xamarin.Forms.TemplatedView.ControlTemplateProperty, "Wellbeing.ActivityTileStepsImage");
			cardGrid.Children.Add(stepsImage);

			// Frame is the root returned as the template's content.
			tileFrame.Content = cardGrid;
			return tileFrame;
		}
	}
}
# pragma warning restore
