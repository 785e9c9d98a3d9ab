/*
 * Builds in code the visual tree of a history-chart legend template: a three-row grid holding a
 * moderate-activity row, a fast-activity row and an average-data legend. Each activity row is a
 * horizontal stack of an icon glyph, a translated title followed by a colon, and a duration label.
 * The duration label binds through the templated parent's BindingContext. Styles and colors are
 * attached as dynamic resources, so they follow later resource changes. The average legend's
 * control template is looked up once, first in parentValues and then in the application resources,
 * so parentValues must be assigned before LoadDataTemplate runs if the parents are to be searched.
 */
#nullable disable
using Component.Wellbeing.NormeVan.Forms.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Resources
{
    public partial class ControlTemplates
    {
        private sealed partial class PhysicalHistoryChartLegendLoader
        {
            /// <summary>
            /// Searched in array order by FindStaticResource; the first parent holding the key
            /// wins.
            /// </summary>
            internal object[] parentValues;
            internal ControlTemplates root;

            private const string LegendIconStyleKey = "Wellbeing.ActivityChartModerateLegendIconStyle";
            private const string LegendLabelStyleKey = "Wellbeing.ChartActivityModerateLabelStyle";
            private const string ModerateColorKey = "Wellbeing.History_ModerateActivity_Chart_Legend_PrimaryColor";
            private const string FastColorKey = "Wellbeing.History_FastActivity_Chart_Legend_PrimaryColor";
            /// <summary>
            /// Single character shown by every row's icon label; the row color comes from the text
            /// color resource, not from the glyph.
            /// </summary>
            private const string LegendIconGlyph = "\uE909";

            internal object LoadDataTemplate()
            {
                // The three Auto rows match the row indexes 0, 1 and 2 assigned below, so adding a
                // legend row needs another RowDefinition too.
                var grid = new Grid
                {
                    RowSpacing = 2d,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };

                var moderateRow = CreateLegendRow(0);
                moderateRow.Children.Add(CreateLegendIcon("TA-ModerateMovementLegendLabel", ModerateColorKey));
                moderateRow.Children.Add(CreateTitleLabel("TA-ModerateMovementLabel", ModerateColorKey, "WellbeingNormeVan_HistoryChart_Moderate_Activity"));
                moderateRow.Children.Add(CreateDurationLabel("TA-ModerateMovementDuration", ModerateColorKey, "BindingContext.ModerateMovementDisplayViewModel"));
                grid.Children.Add(moderateRow);

                var fastRow = CreateLegendRow(1);
                fastRow.Children.Add(CreateLegendIcon("TA-ModerateMovementLegendLabel", FastColorKey));
                fastRow.Children.Add(CreateTitleLabel("TA-FastMovementLabel", FastColorKey, "WellbeingNormeVan_HistoryChart_Fast_Activity"));
                fastRow.Children.Add(CreateDurationLabel("TA-FastMovementDuration", FastColorKey, "BindingContext.FastMovementDisplayViewModel"));
                grid.Children.Add(fastRow);

                var averageLegend = new TemplatedView();
                averageLegend.SetValue(Grid.RowProperty, 2);
                // Forwarding BindingContext lets the nested template bind to the same view model
                // as this one, and the IsVisible binding hides the average legend when
                // ShouldShowAverageDataLegend is false.
                averageLegend.SetBinding(BindableObject.BindingContextProperty, CreateTemplateBinding("BindingContext"));
                averageLegend.SetBinding(VisualElement.IsVisibleProperty, CreateTemplateBinding("BindingContext.ShouldShowAverageDataLegend"));
                // The as cast yields null when the key is missing or the value is not a
                // ControlTemplate, leaving the TemplatedView without templated content.
                averageLegend.ControlTemplate = FindStaticResource("Wellbeing.AverageDataLegendField") as ControlTemplate;
                grid.Children.Add(averageLegend);

                return grid;
            }

            private static StackLayout CreateLegendRow(int row)
            {
                var stackLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                stackLayout.SetValue(Grid.RowProperty, row);
                return stackLayout;
            }

            private static Label CreateLegendIcon(string automationId, string colorKey)
            {
                var label = new Label { AutomationId = automationId };
                label.SetDynamicResource(VisualElement.StyleProperty, LegendIconStyleKey);
                label.SetDynamicResource(Label.TextColorProperty, colorKey);
                label.Text = LegendIconGlyph;
                return label;
            }

            private static Label CreateTitleLabel(string automationId, string colorKey, string textKey)
            {
                var label = CreateLegendLabel(automationId, colorKey);
                // The translation is fetched once here, with no service provider, and stored as
                // plain text rather than as a binding.
                var title = (string)((IMarkupExtension)new TranslateExtension { Text = textKey }).ProvideValue(null);
                label.FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span { Text = title },
                        new Span { Text = ":" }
                    }
                };
                return label;
            }

            private static Label CreateDurationLabel(string automationId, string colorKey, string viewModelPath)
            {
                var label = CreateLegendLabel(automationId, colorKey);

                var minutesSpan = new Span();
                // For the moderate row the path becomes
                // BindingContext.ModerateMovementDisplayViewModel.TotalMinutes, resolved against
                // the control using this template.
                minutesSpan.SetBinding(Span.TextProperty, CreateTemplateBinding(viewModelPath + ".TotalMinutes"));
                var abbreviationSpan = new Span();
                abbreviationSpan.SetBinding(Span.TextProperty, CreateTemplateBinding(viewModelPath + ".MinutesAbbreviation"));

                // The middle span supplies the space between the number and the abbreviation,
                // giving text such as a minutes value, a space, then the abbreviation.
                label.FormattedText = new FormattedString
                {
                    Spans =
                    {
                        minutesSpan,
                        new Span { Text = " " },
                        abbreviationSpan
                    }
                };
                return label;
            }

            private static Label CreateLegendLabel(string automationId, string colorKey)
            {
                var label = new Label { AutomationId = automationId };
                // Title and duration labels share this style and color setup, so a row's title and
                // duration always use the same color key.
                label.SetDynamicResource(VisualElement.StyleProperty, LegendLabelStyleKey);
                label.SetDynamicResource(Label.TextColorProperty, colorKey);
                return label;
            }

            private static Binding CreateTemplateBinding(string path)
            {
                // TemplatedParent resolves to the control the template is applied to, so every
                // path here starts from that control's properties.
                return new Binding(path, source: RelativeBindingSource.TemplatedParent);
            }

            private object FindStaticResource(string key)
            {
                // With no parentValues the search falls straight through to the application
                // resources.
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        // A parent that is neither a ResourceDictionary nor a VisualElement is
                        // skipped, as is a VisualElement whose Resources is null.
                        var resources = parent as ResourceDictionary ?? (parent as VisualElement)?.Resources;
                        if (resources != null && resources.TryGetValue(key, out var value))
                            return value;
                    }
                }

                object applicationValue = null;
                // Returns null when there is no current application, it has no resources, or the
                // key is absent, because applicationValue keeps its null start value.
                Application.Current?.Resources?.TryGetValue(key, out applicationValue);
                return applicationValue;
            }
        }
    }
}
