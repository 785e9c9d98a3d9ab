/*
 * Builds in code the view tree for a step-count chart legend template. It is a two-row grid: the
 * first row holds an icon, a translated title with a colon and the total step count, and the
 * second row holds an average-data legend. Fonts, styles and colors come from dynamic resources,
 * so they follow later resource changes. Data enters through template bindings on the templated
 * parent's BindingContext, and root must be set before LoadDataTemplate runs because the second
 * row's template is looked up in it.
 */
using Component.Wellbeing.NormeVan.Forms.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Resources
{
	public partial class ControlTemplates : ResourceDictionary
	{
		private sealed partial class StepCounterHistoryChartLegendLoader
		{
			internal object[] parentValues;
			internal ControlTemplates root;

			internal object LoadDataTemplate()
			{
				Grid grid = new Grid
				{
					RowSpacing = 2d
				};
				// Both rows are Auto, so each row is only as tall as its content, with 2 units of
				// spacing between them.
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

				StackLayout stackLayout = new StackLayout
				{
					HorizontalOptions = LayoutOptions.StartAndExpand,
					Orientation = StackOrientation.Horizontal,
					VerticalOptions = LayoutOptions.CenterAndExpand
				};
				Grid.SetRow(stackLayout, 0);

				Label legendIconLabel = new Label
				{
					AutomationId = "TA-StepCounterLegendLabel"
				};
				legendIconLabel.SetDynamicResource(Label.FontSizeProperty, "Wellbeing.DefaultFontSize");
				legendIconLabel.HorizontalOptions = LayoutOptions.Start;
				legendIconLabel.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.BaseFontIconStyle");
				legendIconLabel.Text = "\uE909";
				legendIconLabel.SetDynamicResource(Label.TextColorProperty, "Wellbeing.History_Steps_Chart_Legend_PrimaryColor");
				stackLayout.Children.Add(legendIconLabel);

				Label titleLabel = new Label
				{
					AutomationId = "TA-StepCounterLabel"
				};
				titleLabel.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.ChartActivityModerateLabelStyle");
				titleLabel.SetDynamicResource(Label.TextColorProperty, "Wellbeing.History_Steps_Chart_Legend_PrimaryColor");
				TranslateExtension titleTranslation = new TranslateExtension
				{
					Text = "WellbeingNormeVan_StepCounter_Graph_Legend_Title"
				};
				FormattedString formattedString = new FormattedString();
				formattedString.Spans.Add(new Span
				{
					Text = (string)((IMarkupExtension)titleTranslation).ProvideValue(null)
				});
				formattedString.Spans.Add(new Span
				{
					Text = ":"
				});
				titleLabel.FormattedText = formattedString;
				stackLayout.Children.Add(titleLabel);

				Label stepCountValueLabel = new Label
				{
					AutomationId = "TA-StepCountValue"
				};
				stepCountValueLabel.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.ChartActivityModerateLabelStyle");
				stepCountValueLabel.SetDynamicResource(Label.TextColorProperty, "Wellbeing.History_Steps_Chart_Legend_PrimaryColor");
				// The format adds a leading space, so a TotalStepCount of 4200 shows as " 4200"
				// after the colon.
				stepCountValueLabel.SetBinding(Label.TextProperty, new TemplateBinding("BindingContext.TotalStepCount", stringFormat: " {0}"));
				stackLayout.Children.Add(stepCountValueLabel);

				grid.Children.Add(stackLayout);

				TemplatedView averageLegendView = new TemplatedView();
				Grid.SetRow(averageLegendView, 1);
				Grid.SetColumn(averageLegendView, 0);
				// This passes the parent's BindingContext through, so the average legend's
				// template binds to the same object as the row above.
				averageLegendView.SetBinding(BindableObject.BindingContextProperty, new TemplateBinding("BindingContext"));
				averageLegendView.SetBinding(VisualElement.IsVisibleProperty, new TemplateBinding("BindingContext.ShouldShowAverageDataLegend"));
				// The template is fetched from this dictionary when this method runs, as the
				// sibling legends do.
				averageLegendView.ControlTemplate = (ControlTemplate)root["Wellbeing.AverageDataLegendField"];
				grid.Children.Add(averageLegendView);

				return grid;
			}
		}
	}
}
