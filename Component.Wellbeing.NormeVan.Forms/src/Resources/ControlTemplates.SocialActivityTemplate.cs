/*
 * Builds the visual tree for a social-activity tile and returns it as the root of a data template
 * inside the ControlTemplates resource dictionary. LoadDataTemplate creates every element first,
 * then configures and nests them from the inside out. The result is a Frame holding a four-column
 * grid with a header row (title, info icon, divider), an image slot filled from a dynamic control
 * template, and a nested grid with a progress bar above four level labels. Most data comes through
 * TemplateBinding paths rooted at the templated parent's BindingContext. Markup extensions are
 * resolved through CreateServiceProvider, which joins the local ancestor chain with parentValues,
 * so parentValues must be assigned before LoadDataTemplate runs.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace Component.Wellbeing.NormeVan.Forms.Resources {
    public partial class ControlTemplates : global::Xamarin.Forms.ResourceDictionary {

        private sealed partial class SocialActivityTemplateLoader {
            /// <summary>
            /// Ancestors outside this template, appended after the local parents in every service
            /// provider; a null array makes CreateServiceProvider throw NullReferenceException when
            /// it reads Length.
            /// </summary>
            internal object[] parentValues;
            internal ControlTemplates root;

            /// <summary>
            /// Each call builds a completely new element tree and returns its Frame, so tiles made
            /// from this template share no element instances.
            /// </summary>
            internal object LoadDataTemplate() {
                global::Xamarin.Forms.Label __Label1 = new global::Xamarin.Forms.Label();
                string __String1 = "\uE904";
                global::Component.Wellbeing.NormeVan.Helper.InfoPopupType __Type1 = global::Component.Wellbeing.NormeVan.Helper.InfoPopupType.SocialActivityInfo;
                global::Xamarin.Forms.TapGestureRecognizer __TapGestureRecognizer1 = new global::Xamarin.Forms.TapGestureRecognizer();
                global::Xamarin.Forms.Label __Label2 = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.StackLayout __StackLayout1 = new global::Xamarin.Forms.StackLayout();
                global::Component.Wellbeing.NormeVan.Forms.Extensions.ColorExtension __ColorExtension1 = new global::Component.Wellbeing.NormeVan.Forms.Extensions.ColorExtension();
                global::Xamarin.Forms.BoxView __BoxView1 = new global::Xamarin.Forms.BoxView();
                global::Xamarin.Forms.StackLayout __StackLayout2 = new global::Xamarin.Forms.StackLayout();
                global::Component.Wellbeing.NormeVan.Forms.Views.SocialActivity.ProgressBarView __ProgressBarView1 = new global::Component.Wellbeing.NormeVan.Forms.Views.SocialActivity.ProgressBarView();
                global::Component.Wellbeing.NormeVan.Forms.Extensions.TranslateExtension __TranslateExtension1 = new global::Component.Wellbeing.NormeVan.Forms.Extensions.TranslateExtension();
                global::Component.Wellbeing.NormeVan.Forms.Views.SocialActivity.LevelLabelView __LevelLabelView1 = new global::Component.Wellbeing.NormeVan.Forms.Views.SocialActivity.LevelLabelView();
                global::Component.Wellbeing.NormeVan.Forms.Extensions.TranslateExtension __TranslateExtension2 = new global::Component.Wellbeing.NormeVan.Forms.Extensions.TranslateExtension();
                global::Component.Wellbeing.NormeVan.Forms.Views.SocialActivity.LevelLabelView __LevelLabelView2 = new global::Component.Wellbeing.NormeVan.Forms.Views.SocialActivity.LevelLabelView();
                global::Component.Wellbeing.NormeVan.Forms.Extensions.TranslateExtension __TranslateExtension3 = new global::Component.Wellbeing.NormeVan.Forms.Extensions.TranslateExtension();
                global::Component.Wellbeing.NormeVan.Forms.Views.SocialActivity.LevelLabelView __LevelLabelView3 = new global::Component.Wellbeing.NormeVan.Forms.Views.SocialActivity.LevelLabelView();
                global::Component.Wellbeing.NormeVan.Forms.Extensions.TranslateExtension __TranslateExtension4 = new global::Component.Wellbeing.NormeVan.Forms.Extensions.TranslateExtension();
                global::Component.Wellbeing.NormeVan.Forms.Views.SocialActivity.LevelLabelView __LevelLabelView4 = new global::Component.Wellbeing.NormeVan.Forms.Views.SocialActivity.LevelLabelView();
                global::Xamarin.Forms.Grid __Grid1 = new global::Xamarin.Forms.Grid();
                global::Xamarin.Forms.ContentView __ContentView1 = new global::Xamarin.Forms.ContentView();
                global::Xamarin.Forms.Grid __Grid2 = new global::Xamarin.Forms.Grid();
                global::Xamarin.Forms.Frame __Frame1 = new global::Xamarin.Forms.Frame();
                // The name scope is attached to the Frame and passed to every markup extension, so
                // names resolve within this tile rather than in the enclosing page.
                global::Xamarin.Forms.Internals.NameScope __namescope1 = new global::Xamarin.Forms.Internals.NameScope();
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(__Frame1, __namescope1);

                // Dynamic resources are looked up by key and followed at runtime, so replacing a
                // resource restyles existing tiles; a missing key leaves the property at its
                // default.
                __Frame1.SetDynamicResource(global::Xamarin.Forms.VisualElement.StyleProperty, "Wellbeing.BaseFrameTileStyle");
                __Frame1.SetDynamicResource(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, "Wellbeing.TalkTime_Tile_PrimaryBackgroundColor");
                __Frame1.SetDynamicResource(global::Xamarin.Forms.Frame.BorderColorProperty, "Wellbeing.TalkTime_Tile_BorderColor");
                __Frame1.SetDynamicResource(global::Xamarin.Forms.VisualElement.HeightRequestProperty, "Wellbeing.TalkTimeHeightRequest");
                __Grid2.SetValue(global::Xamarin.Forms.Grid.RowDefinitionsProperty, new global::Xamarin.Forms.RowDefinitionCollectionTypeConverter().ConvertFromInvariantString ("Auto,Auto"));
                // Star widths split the available width 28:27:15:35 out of 105. At 210 units that
                // gives 56, 54, 30 and 70, so the three-column header takes two thirds and the
                // image column one third.
                __Grid2.SetValue(global::Xamarin.Forms.Grid.ColumnDefinitionsProperty, new global::Xamarin.Forms.ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString ("28*,27*,15*,35*"));
                // Only the left and top edges get a margin, so the content runs to the right and
                // bottom edges of the frame unless a child sets its own margin.
                __Grid2.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness (15.0, 15.0, 0, 0));
                __Grid2.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
                __StackLayout2.SetValue(global::Xamarin.Forms.StackLayout.OrientationProperty, global::Xamarin.Forms.StackOrientation.Vertical);
                __StackLayout2.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
                __StackLayout2.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 0);
                // Spanning only three columns keeps the header out of column 3, which the image
                // ContentView occupies in the same row.
                __StackLayout2.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 3);
                // Start alignment makes the title-and-icon row size to its content instead of
                // stretching across the header.
                __StackLayout1.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
                __StackLayout1.SetValue(global::Xamarin.Forms.StackLayout.OrientationProperty, global::Xamarin.Forms.StackOrientation.Horizontal);
                // Gives UI automation a fixed identifier for the header label.
                __Label1.SetValue(global::Xamarin.Forms.Element.AutomationIdProperty, "TA-ActivityTileHeader");
                __Label1.SetDynamicResource(global::Xamarin.Forms.VisualElement.StyleProperty, "Wellbeing.ActivityTileHeaderLabelStyle");
                __Label1.SetDynamicResource(global::Xamarin.Forms.Label.TextColorProperty, "Wellbeing.TalkTime_Tile_PrimaryTextColor");
                // TemplateBinding reads TileHeader from the templated parent's BindingContext, not
                // from the label's own binding context.
                __Label1.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.TemplateBinding("BindingContext.TileHeader"));
                __StackLayout1.Children.Add(__Label1);
                // A locally set value takes precedence over style setters, so the icon stays at 24
                // whatever BaseFontIconStyle specifies.
                __Label2.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, 24.0);
                __Label2.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
                __Label2.SetDynamicResource(global::Xamarin.Forms.VisualElement.StyleProperty, "Wellbeing.BaseFontIconStyle");
                __Label2.SetDynamicResource(global::Xamarin.Forms.Label.TextColorProperty, "Wellbeing.TalkTime_Tile_PrimaryTextColor");
                // The text is a glyph that is drawn through the font chosen by BaseFontIconStyle.
                __Label2.SetValue(global::Xamarin.Forms.Label.TextProperty, __String1);
                // The command is taken from the templated parent's BindingContext; if that path
                // resolves to nothing, tapping the icon does nothing.
                __TapGestureRecognizer1.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandProperty, new global::Xamarin.Forms.TemplateBinding("BindingContext.ActivityTileInfoIconCommand"));
                // The popup type is passed as a fixed parameter. The bound command receives
                // SocialActivityInfo and uses it to pick which explanation to show.
                __TapGestureRecognizer1.SetValue(global::Xamarin.Forms.TapGestureRecognizer.CommandParameterProperty, __Type1);
                __TapGestureRecognizer1.SetValue(global::Xamarin.Forms.TapGestureRecognizer.NumberOfTapsRequiredProperty, 1);
                // Only the icon label carries the recognizer, so tapping the header text does not
                // open the info popup.
                __Label2.GestureRecognizers.Add(__TapGestureRecognizer1);
                __StackLayout1.Children.Add(__Label2);
                __StackLayout2.Children.Add(__StackLayout1);
                __BoxView1.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.StartAndExpand);
                // A box one unit high with StartAndExpand alignment works as a divider line under
                // the header.
                __BoxView1.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 1.0);
                __ColorExtension1.ColorKey = "Hearing_Tile_PrimaryTextColor";
                // This extension yields a binding rather than a fixed color, so the service
                // provider receives BoxView.ColorProperty as the target, with the ancestor chain
                // BoxView, StackLayout2, Grid2, Frame ahead of parentValues.
                var __colorBinding1 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__ColorExtension1).ProvideValue(
                    CreateServiceProvider(global::Xamarin.Forms.BoxView.ColorProperty, __namescope1, __BoxView1, __StackLayout2, __Grid2, __Frame1));
                // The box color follows whatever binding the extension produced instead of being
                // fixed at build time.
                __BoxView1.SetBinding(global::Xamarin.Forms.BoxView.ColorProperty, __colorBinding1);
                __StackLayout2.Children.Add(__BoxView1);
                __Grid2.Children.Add(__StackLayout2);
                __Grid1.SetValue(global::Xamarin.Forms.Grid.RowProperty, 1);
                __Grid1.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 0);
                // Row 1 spanning all four columns lets the level area run the full width,
                // including beneath the image column.
                __Grid1.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 4);
                // With zero row spacing, the bar's 25-unit bottom margin is the only gap between
                // the progress bar and the level labels.
                __Grid1.SetValue(global::Xamarin.Forms.Grid.RowSpacingProperty, 0.0);
                __Grid1.SetValue(global::Xamarin.Forms.Grid.RowDefinitionsProperty, new global::Xamarin.Forms.RowDefinitionCollectionTypeConverter().ConvertFromInvariantString ("Auto,Auto"));
                // Four equal columns, one per level; each LevelLabelView sits in the column whose
                // index is its TargetLevel minus one.
                __Grid1.SetValue(global::Xamarin.Forms.Grid.ColumnDefinitionsProperty, new global::Xamarin.Forms.ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString ("*,*,*,*"));
                __Grid1.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness (0.0, 5.0, 10.0, 0));
                __ProgressBarView1.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
                __ProgressBarView1.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 0);
                __ProgressBarView1.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 4);
                // Replaces the progress bar's binding context with the sub-model at
                // BindingContext.ProgressBarViewModel, so bindings inside ProgressBarView resolve
                // against that object.
                __ProgressBarView1.SetBinding(global::Xamarin.Forms.BindableObject.BindingContextProperty, new global::Xamarin.Forms.TemplateBinding("BindingContext.ProgressBarViewModel"));
                __ProgressBarView1.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness (0.0, 5.0, 1.0, 25.0));
                __Grid1.Children.Add(__ProgressBarView1);
                __LevelLabelView1.SetValue(global::Xamarin.Forms.Grid.RowProperty, 1);
                __LevelLabelView1.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 0);
                // The translation key is resolved once, when the tree is built; the result is cast
                // to string and assigned directly, and a non-string result throws
                // InvalidCastException.
                __TranslateExtension1.Text = "WellbeingNormeVan_Social_Low_Level";
                // LevelLabelProperty is passed as the target property, so the extension sees
                // LevelLabelView.Label as the property it is providing a value for.
                __LevelLabelView1.Label = (string)((global::Xamarin.Forms.Xaml.IMarkupExtension)__TranslateExtension1).ProvideValue(
                    CreateServiceProvider(LevelLabelProperty, __namescope1, __LevelLabelView1, __Grid1, __Grid2, __Frame1));
                // All four level labels bind CurrentLevel to the same Level value and differ only
                // in their text, column and fixed TargetLevel.
                __LevelLabelView1.SetBinding(global::Component.Wellbeing.NormeVan.Forms.Views.SocialActivity.LevelLabelView.CurrentLevelProperty, new global::Xamarin.Forms.TemplateBinding("BindingContext.Level"));
                // TargetLevel 1 matches column 0; the other labels continue the pattern up to 4 in
                // column 3.
                __LevelLabelView1.TargetLevel = 1;
                __Grid1.Children.Add(__LevelLabelView1);
                __LevelLabelView2.SetValue(global::Xamarin.Forms.Grid.RowProperty, 1);
                __LevelLabelView2.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 1);
                __TranslateExtension2.Text = "WellbeingNormeVan_Social_Medium_Level";
                __LevelLabelView2.Label = (string)((global::Xamarin.Forms.Xaml.IMarkupExtension)__TranslateExtension2).ProvideValue(
                    CreateServiceProvider(LevelLabelProperty, __namescope1, __LevelLabelView2, __Grid1, __Grid2, __Frame1));
                __LevelLabelView2.SetBinding(global::Component.Wellbeing.NormeVan.Forms.Views.SocialActivity.LevelLabelView.CurrentLevelProperty, new global::Xamarin.Forms.TemplateBinding("BindingContext.Level"));
                // Second label: column 1, TargetLevel 2.
                __LevelLabelView2.TargetLevel = 2;
                __Grid1.Children.Add(__LevelLabelView2);
                __LevelLabelView3.SetValue(global::Xamarin.Forms.Grid.RowProperty, 1);
                __LevelLabelView3.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 2);
                __TranslateExtension3.Text = "WellbeingNormeVan_Social_High_Level";
                __LevelLabelView3.Label = (string)((global::Xamarin.Forms.Xaml.IMarkupExtension)__TranslateExtension3).ProvideValue(
                    CreateServiceProvider(LevelLabelProperty, __namescope1, __LevelLabelView3, __Grid1, __Grid2, __Frame1));
                __LevelLabelView3.SetBinding(global::Component.Wellbeing.NormeVan.Forms.Views.SocialActivity.LevelLabelView.CurrentLevelProperty, new global::Xamarin.Forms.TemplateBinding("BindingContext.Level"));
                // Third label: column 2, TargetLevel 3.
                __LevelLabelView3.TargetLevel = 3;
                __Grid1.Children.Add(__LevelLabelView3);
                __LevelLabelView4.SetValue(global::Xamarin.Forms.Grid.RowProperty, 1);
                __LevelLabelView4.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 3);
                __TranslateExtension4.Text = "WellbeingNormeVan_Social_VeryHigh_Level";
                __LevelLabelView4.Label = (string)((global::Xamarin.Forms.Xaml.IMarkupExtension)__TranslateExtension4).ProvideValue(
                    CreateServiceProvider(LevelLabelProperty, __namescope1, __LevelLabelView4, __Grid1, __Grid2, __Frame1));
                __LevelLabelView4.SetBinding(global::Component.Wellbeing.NormeVan.Forms.Views.SocialActivity.LevelLabelView.CurrentLevelProperty, new global::Xamarin.Forms.TemplateBinding("BindingContext.Level"));
                // Fourth label: column 3, TargetLevel 4, the last column defined in the inner
                // grid.
                __LevelLabelView4.TargetLevel = 4;
                __Grid1.Children.Add(__LevelLabelView4);
                __Grid2.Children.Add(__Grid1);
                __ContentView1.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
                __ContentView1.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 3);
                // The image slot has no content of its own; it renders whatever control template
                // the resource key supplies, and stays empty if the key is missing.
                __ContentView1.SetDynamicResource(global::Xamarin.Forms.TemplatedView.ControlTemplateProperty, "Wellbeing.ActivityTileTalkTimeImage");
                __Grid2.Children.Add(__ContentView1);
                // The content grid is attached to the Frame only after its whole subtree is
                // assembled, just before the Frame is returned.
                __Frame1.SetValue(global::Xamarin.Forms.ContentView.ContentProperty, __Grid2);
                return __Frame1;
            }

            /// <summary>
            /// Looks up the Label property by name on every access; GetRuntimeProperty returns null
            /// if LevelLabelView has no such property.
            /// </summary>
            private static global::System.Reflection.PropertyInfo LevelLabelProperty =>
                global::System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(typeof(global::Component.Wellbeing.NormeVan.Forms.Views.SocialActivity.LevelLabelView), "Label");

            /// <summary>
            /// Builds the context a markup extension needs. For example, with four local parents
            /// and two parentValues, values holds six entries: the nearest local element first,
            /// then the outer ancestors in their given order.
            /// </summary>
            private global::System.IServiceProvider CreateServiceProvider(object targetProperty, global::Xamarin.Forms.Internals.INameScope nameScope, params object[] parents) {
                var values = new object[parents.Length + parentValues.Length];
                global::System.Array.Copy(parents, 0, values, 0, parents.Length);
                global::System.Array.Copy(parentValues, 0, values, parents.Length, parentValues.Length);
                // The same target object is registered under both IProvideValueTarget and
                // IReferenceProvider, so extensions receive the target property, the parent chain
                // and the name scope from a single source.
                var target = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(values, targetProperty, nameScope);
                var provider = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
                provider.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), target);
                provider.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), target);
                return provider;
            }
        }
    }
}
