/*
 * Builds the visual tree for the hearing-activity chart legend in code and returns its root grid.
 * Row 0 holds a horizontal stack with a colored icon, a translated title followed by a colon, and
 * two duration labels. Row 1 holds a templated view that reuses a shared legend template for
 * average data. Most values come from template bindings to the templated parent's BindingContext,
 * and colors and styles come from dynamic resources. The translation and the static resource
 * lookup both get a service provider whose parent chain runs from the element being set outward,
 * ending with parentValues.
 */
using Component.Wellbeing.NormeVan.Forms.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace Component.Wellbeing.NormeVan.Forms.Resources
{
    public partial class ControlTemplates : global::Xamarin.Forms.ResourceDictionary
    {
        private sealed partial class HearingHistoryChartLegendLoader
        {
            /// <summary>
            /// Outer ancestors that CreateServiceProvider appends after the given elements; it must
            /// be set before LoadDataTemplate runs, because reading Length on a null array throws.
            /// </summary>
            internal object[] parentValues;
            internal ControlTemplates root;

            /// <summary>
            /// The icon and all three text labels share this color key, so the whole legend row
            /// shows one color, and changing the resource updates them all.
            /// </summary>
            private const string LegendColorKey = "Wellbeing.History_HearingActivity_Chart_Legend_PrimaryColor";
            private const string LegendLabelStyleKey = "Wellbeing.ChartActivityModerateLabelStyle";

            /// <summary>
            /// Each call builds a new, separate tree, so each use of the template gets its own
            /// controls and bindings.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var grid = new Grid();
                var nameScope = new global::Xamarin.Forms.Internals.NameScope();
                // The name scope is set on the root grid and then passed to every service provider
                // below, so all lookups made while building share this scope.
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(grid, nameScope);
                grid.RowSpacing = 2d;
                // Two auto-height rows: row 0 takes the stack and row 1 takes the average-data
                // legend, with 2 units of spacing between them.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var stack = new StackLayout();
                Grid.SetRow(stack, 0);
                stack.HorizontalOptions = LayoutOptions.StartAndExpand;
                stack.Orientation = StackOrientation.Horizontal;
                stack.VerticalOptions = LayoutOptions.CenterAndExpand;

                var iconLabel = new Label();
                iconLabel.AutomationId = "TA-HearingActivityLabel";
                iconLabel.SetDynamicResource(Label.FontSizeProperty, "Wellbeing.DefaultFontSize");
                iconLabel.HorizontalOptions = LayoutOptions.Start;
                iconLabel.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.BaseFontIconStyle");
                iconLabel.SetDynamicResource(Label.TextColorProperty, LegendColorKey);
                iconLabel.Text = "\uE909";
                stack.Children.Add(iconLabel);

                var titleLabel = new Label();
                titleLabel.AutomationId = "TA-HearingActivityLabel";
                titleLabel.SetDynamicResource(VisualElement.StyleProperty, LegendLabelStyleKey);
                titleLabel.SetDynamicResource(Label.TextColorProperty, LegendColorKey);
                var titleText = new FormattedString();
                var titleSpan = new Span();
                var translate = new TranslateExtension { Text = "WellbeingNormeVan_Hearing_Graph_Legend_Title" };
                // The parent chain goes from innermost to outermost (titleSpan, titleText,
                // titleLabel, stack, grid), followed by parentValues.
                titleSpan.Text = (string)((IMarkupExtension)translate).ProvideValue(
                    CreateServiceProvider(Span.TextProperty, nameScope, titleSpan, titleText, titleLabel, stack, grid));
                titleText.Spans.Add(titleSpan);
                // The colon is a separate literal span, so the translated text never includes it.
                titleText.Spans.Add(new Span { Text = ":" });
                titleLabel.FormattedText = titleText;
                stack.Children.Add(titleLabel);

                var totalHoursLabel = new Label();
                totalHoursLabel.AutomationId = "TA-HearingActivityDuration";
                totalHoursLabel.SetDynamicResource(VisualElement.StyleProperty, LegendLabelStyleKey);
                totalHoursLabel.SetDynamicResource(Label.TextColorProperty, LegendColorKey);
                // Each duration label has its own visibility flag. Nothing here keeps the two
                // flags exclusive, so their visibility depends on the view model.
                totalHoursLabel.SetBinding(VisualElement.IsVisibleProperty, TemplateBinding("BindingContext.HearingTimeDisplayViewModel.ShouldShowTotalHours"));
                var totalHoursText = new FormattedString();
                // With TotalHours "12" and HoursAbbreviation "h", this label shows "12 h".
                totalHoursText.Spans.Add(BoundSpan("BindingContext.HearingTimeDisplayViewModel.TotalHours"));
                totalHoursText.Spans.Add(new Span { Text = " " });
                totalHoursText.Spans.Add(BoundSpan("BindingContext.HearingTimeDisplayViewModel.HoursAbbreviation"));
                totalHoursLabel.FormattedText = totalHoursText;
                stack.Children.Add(totalHoursLabel);

                var hoursAndMinutesLabel = new Label();
                hoursAndMinutesLabel.AutomationId = "TA-HearingActivityDuration";
                hoursAndMinutesLabel.SetDynamicResource(VisualElement.StyleProperty, LegendLabelStyleKey);
                hoursAndMinutesLabel.SetDynamicResource(Label.TextColorProperty, LegendColorKey);
                hoursAndMinutesLabel.SetBinding(VisualElement.IsVisibleProperty, TemplateBinding("BindingContext.HearingTimeDisplayViewModel.ShouldShowHoursAndMinutes"));
                var hoursAndMinutesText = new FormattedString();
                hoursAndMinutesText.Spans.Add(BoundSpan("BindingContext.HearingTimeDisplayViewModel.Hours"));
                hoursAndMinutesText.Spans.Add(new Span { Text = " " });
                hoursAndMinutesText.Spans.Add(BoundSpan("BindingContext.HearingTimeDisplayViewModel.HoursAbbreviation"));
                hoursAndMinutesText.Spans.Add(new Span { Text = " " });
                // With Hours "3", HoursAbbreviation "h", Minutes "25" and MinutesAbbreviation
                // "min", the spans read "3 h 25 min".
                hoursAndMinutesText.Spans.Add(BoundSpan("BindingContext.HearingTimeDisplayViewModel.Minutes"));
                hoursAndMinutesText.Spans.Add(new Span { Text = " " });
                hoursAndMinutesText.Spans.Add(BoundSpan("BindingContext.HearingTimeDisplayViewModel.MinutesAbbreviation"));
                hoursAndMinutesLabel.FormattedText = hoursAndMinutesText;
                stack.Children.Add(hoursAndMinutesLabel);

                grid.Children.Add(stack);

                var averageLegend = new TemplatedView();
                Grid.SetRow(averageLegend, 1);
                // This forwards the templated parent's BindingContext, so the nested template
                // binds to the same view model as the rest of the legend.
                averageLegend.SetBinding(BindableObject.BindingContextProperty, TemplateBinding("BindingContext"));
                averageLegend.SetBinding(VisualElement.IsVisibleProperty, TemplateBinding("BindingContext.ShouldShowAverageDataLegend"));
                var averageTemplate = new StaticResourceExtension { Key = "Wellbeing.AverageDataLegendField" };
                // The static resource is looked up through a shorter parent chain (averageLegend,
                // grid, then parentValues).
                averageLegend.ControlTemplate = (ControlTemplate)averageTemplate.ProvideValue(
                    CreateServiceProvider(TemplatedView.ControlTemplateProperty, nameScope, averageLegend, grid));
                grid.Children.Add(averageLegend);

                return grid;
            }

            /// <summary>
            /// The binding is resolved against the templated parent, so paths that start with
            /// "BindingContext." read that parent's binding context.
            /// </summary>
            private static BindingBase TemplateBinding(string path)
            {
                return ((IMarkupExtension<BindingBase>)new TemplateBindingExtension { Path = path }).ProvideValue(null);
            }

            /// <summary>
            /// Each call returns a new span, so a path used twice, such as HoursAbbreviation, gets
            /// two separate spans.
            /// </summary>
            private static Span BoundSpan(string path)
            {
                var span = new Span();
                span.SetBinding(Span.TextProperty, TemplateBinding(path));
                return span;
            }

            /// <summary>
            /// The elements fill the array first and parentValues come after them; for example, 5
            /// elements plus 2 parent values give indices 0–4 and 5–6. One target object is
            /// registered under both service types.
            /// </summary>
            private System.IServiceProvider CreateServiceProvider(BindableProperty targetProperty, global::Xamarin.Forms.Internals.INameScope nameScope, params object[] elements)
            {
                var parents = new object[elements.Length + parentValues.Length];
                System.Array.Copy(elements, 0, parents, 0, elements.Length);
                System.Array.Copy(parentValues, 0, parents, elements.Length, parentValues.Length);

                var target = new SimpleValueTargetProvider(parents, targetProperty, nameScope);
                var serviceProvider = new XamlServiceProvider();
                serviceProvider.Add(typeof(IProvideValueTarget), target);
                serviceProvider.Add(typeof(IReferenceProvider), target);
                return serviceProvider;
            }
        }
    }
}
