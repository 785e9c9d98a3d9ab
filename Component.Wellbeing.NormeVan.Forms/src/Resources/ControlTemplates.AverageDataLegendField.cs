/*
 * Builds the average-data legend row used by ControlTemplates: a coloured font-icon glyph, a
 * translated average-data caption, an info glyph and an underlined translated more-info caption,
 * laid out horizontally. One tap recognizer on the row runs a command taken from the templated
 * control's binding context, so a tap on any child triggers it.
 */
using Component.Wellbeing.NormeVan.Forms.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Resources {

    public partial class ControlTemplates : ResourceDictionary {

        private sealed partial class AverageDataLegendFieldLoader {
            internal object[] parentValues;
            internal ControlTemplates root;

            internal object LoadDataTemplate() {
                var root = new StackLayout() {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // A fresh name scope per built row keeps element names inside it from clashing
                // with those of other rows or the host page.
                NameScope.SetNameScope(root, new NameScope());

                var tapGesture = new TapGestureRecognizer() { NumberOfTapsRequired = 1 };
                // TemplateBinding resolves against the templated parent, so this path reads the
                // command from that control's BindingContext, not the row's own.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new TemplateBinding("BindingContext.AverageDataInfoIconCommand"));
                root.GestureRecognizers.Add(tapGesture);

                var legendIcon = new Label() { AutomationId = "TA-AverageDataActivityLabel" };
                legendIcon.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.ActivityChartModerateLegendIconStyle");
                // Theme values are dynamic resources, so a theme swap recolours the glyph at
                // runtime; this local colour outranks any colour set by the style.
                legendIcon.SetDynamicResource(Label.TextColorProperty, "Wellbeing.History_EstimatedActivityColor");
                legendIcon.Text = "\uE909";
                root.Children.Add(legendIcon);

                var averageLabel = new Label() { AutomationId = "TA-AverageDataActivityLabel" };
                averageLabel.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.AverageDataActivityLabelStyle");
                // The extension is invoked directly with no service provider, so the caption is
                // resolved once here and is not refreshed if the language changes later.
                averageLabel.Text = (string)((IMarkupExtension)new TranslateExtension { Text = "WellbeingNormeVan_HistoryChart_Average_Data" }).ProvideValue(null);
                root.Children.Add(averageLabel);

                var infoIcon = new Label() { AutomationId = "TA-PopupInfoIcon" };
                infoIcon.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.BaseFontIconStyle");
                // This local size overrides whatever size the base icon style sets.
                infoIcon.FontSize = 25;
                infoIcon.SetDynamicResource(Label.TextColorProperty, "Wellbeing.History_EstimatedActivityColor");
                infoIcon.Text = "\uE904";
                root.Children.Add(infoIcon);

                var moreInfoLabel = new Label() { AutomationId = "TA-AverageDataActivityLabel" };
                moreInfoLabel.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.AverageDataActivityLabelStyle");
                moreInfoLabel.FontSize = 15;
                // The underlined caption has no recognizer of its own; taps on it are handled by
                // the row-level gesture.
                moreInfoLabel.TextDecorations = TextDecorations.Underline;
                moreInfoLabel.Text = (string)((IMarkupExtension)new TranslateExtension { Text = "WellbeingNormeVan_HistoryChart_More_Info" }).ProvideValue(null);
                root.Children.Add(moreInfoLabel);

                return root;
            }
        }
    }
}
