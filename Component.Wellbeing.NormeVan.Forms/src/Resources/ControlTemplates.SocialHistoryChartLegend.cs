/*
 * Builds, in code, the control template for a social-activity chart legend: a grid holding one
 * horizontal row with a glyph label, a translated title followed by a colon, and a level label.
 * LoadDataTemplate assembles the visual tree, and the two CreateLevelTrigger overloads produce the
 * data triggers that fill in the level label. Translate resolves each resource key once, while the
 * template is being built. Colours, fonts and styles come from dynamic resources, so they follow
 * later changes to the resource dictionary.
 */
namespace Component.Wellbeing.NormeVan.Forms.Resources {
    using Component.Wellbeing.NormeVan.Forms.Extensions;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Xaml;
    
    
    public partial class ControlTemplates : Xamarin.Forms.ResourceDictionary {
        
        private sealed partial class SocialHistoryChartLegendLoader {
            internal object[] parentValues;
            internal ControlTemplates root;

            
            /// <summary>
            /// The path starts at BindingContext because the trigger bindings are template
            /// bindings, which resolve against the templated control rather than the label's own
            /// binding context.
            /// </summary>
            private const string SocialActivityLevelPath = "BindingContext.SocialActivityLevel";
            
            /// <summary>
            /// Each call returns a new, independent tree, so every control using the template gets
            /// its own labels and triggers.
            /// </summary>
            internal object LoadDataTemplate() {
                Grid gridRoot = new Grid();
                // A fresh name scope per instance keeps element names in one templated control
                // apart from those in another.
                NameScope.SetNameScope(gridRoot, new NameScope());
                gridRoot.SetValue(Grid.RowSpacingProperty, 2D);
                
                StackLayout StackChartLegend = new StackLayout();
                StackChartLegend.SetValue(View.HorizontalOptionsProperty, LayoutOptions.StartAndExpand);
                StackChartLegend.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
                StackChartLegend.SetValue(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);
                
                Label LabelLightMovement = new Label();
                LabelLightMovement.SetValue(Element.AutomationIdProperty, "TA-HearingActivityLabel");
                LabelLightMovement.SetDynamicResource(Label.FontSizeProperty, "Wellbeing.DefaultFontSize");
                LabelLightMovement.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
                LabelLightMovement.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.BaseFontIconStyle");
                LabelLightMovement.SetDynamicResource(Label.TextColorProperty, "Wellbeing.History_SocialActivity_Chart_Legend_PrimaryColor");
                LabelLightMovement.SetValue(Label.TextProperty, "\uE909");
                StackChartLegend.Children.Add(LabelLightMovement);
                
                Label LabelArrowLightMovement = new Label();
                LabelArrowLightMovement.SetValue(Element.AutomationIdProperty, "TA-ModerateMovementLabel");
                LabelArrowLightMovement.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.ChartActivityModerateLabelStyle");
                LabelArrowLightMovement.SetDynamicResource(Label.TextColorProperty, "Wellbeing.History_SocialActivity_Chart_Legend_PrimaryColor");
                // The title is built from two spans, the translated text and a literal colon, so
                // the colon is not part of the translation.
                FormattedString legendTitle = new FormattedString();
                legendTitle.Spans.Add(new Span { Text = (string)Translate("WellbeingNormeVan_Social_Graph_Legend_Title") });
                Span colonSpan = new Span();
                colonSpan.SetValue(Span.TextProperty, ":");
                legendTitle.Spans.Add(colonSpan);
                LabelArrowLightMovement.SetValue(Label.FormattedTextProperty, legendTitle);
                StackChartLegend.Children.Add(LabelArrowLightMovement);
                
                Label LabelArrowLightTotalDuration = new Label();
                LabelArrowLightTotalDuration.SetValue(Element.AutomationIdProperty, "TA-ModerateMovementDuration");
                LabelArrowLightTotalDuration.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.ChartActivityModerateLabelStyle");
                LabelArrowLightTotalDuration.SetDynamicResource(Label.TextColorProperty, "Wellbeing.History_SocialActivity_Chart_Legend_PrimaryColor");
                // The text stays empty until one of the triggers below matches; a level outside
                // "1" to "4" leaves it empty.
                LabelArrowLightTotalDuration.SetValue(Label.TextProperty, "");
                // Level "0" gets a trigger with no setters, so it also shows empty text.
                LabelArrowLightTotalDuration.Triggers.Add(CreateLevelTrigger("0"));
                LabelArrowLightTotalDuration.Triggers.Add(CreateLevelTrigger("1", "WellbeingNormeVan_Social_Low_Level"));
                LabelArrowLightTotalDuration.Triggers.Add(CreateLevelTrigger("2", "WellbeingNormeVan_Social_Medium_Level"));
                LabelArrowLightTotalDuration.Triggers.Add(CreateLevelTrigger("3", "WellbeingNormeVan_Social_High_Level"));
                LabelArrowLightTotalDuration.Triggers.Add(CreateLevelTrigger("4", "WellbeingNormeVan_Social_VeryHigh_Level"));
                StackChartLegend.Children.Add(LabelArrowLightTotalDuration);
                
                gridRoot.Children.Add(StackChartLegend);
                return gridRoot;
            }
            
            /// <summary>
            /// Builds a trigger that fires when the templated control's SocialActivityLevel equals
            /// the given string, for example "2"; it sets nothing by itself.
            /// </summary>
            private static DataTrigger CreateLevelTrigger(string level) {
                DataTrigger trigger = new DataTrigger(typeof(Label));
                // ProvideValue receives no service provider, so the extension only has the path to
                // build the binding from.
                trigger.Binding = ((IMarkupExtension<BindingBase>)new TemplateBindingExtension { Path = SocialActivityLevelPath }).ProvideValue(null);
                trigger.Value = level;
                return trigger;
            }
            
            /// <summary>
            /// Adds a setter that replaces the label text with the translation of textKey while the
            /// level matches.
            /// </summary>
            private static DataTrigger CreateLevelTrigger(string level, string textKey) {
                DataTrigger trigger = CreateLevelTrigger(level);
                trigger.Setters.Add(new Setter { Property = Label.TextProperty, Value = Translate(textKey) });
                return trigger;
            }
            
            /// <summary>
            /// The key is translated when the template is built, so a later change of language does
            /// not update labels that already exist.
            /// </summary>
            private static object Translate(string key) {
                return ((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
            }
        }
    }
}
