/*
 * Builds a header layout in code: a two-row grid whose top row holds three notification banners
 * and whose bottom row holds a ContentPresenter for the page content. The grid's binding context
 * comes from a view-model markup extension. Each banner's visibility binds to a boolean on that
 * context. All three banners sit in row 0, so they overlap if more than one is visible at once.
 * Banner texts are looked up once, through a translation markup extension, when the template
 * loads.
 */
using Component.Core.Forms.CustomControls;
using Component.Wellbeing.NormeVan.Forms.Extensions;
using Component.Wellbeing.NormeVan.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Resources {
    public partial class ControlTemplates : global::Xamarin.Forms.ResourceDictionary {

        private sealed partial class HeaderAreaTemplateLoader {
            internal object[] parentValues;
            internal ControlTemplates root;

            /// <summary>
            /// Each call builds a new element tree with its own name scope, so every control using
            /// the template gets separate banner instances.
            /// </summary>
            internal object LoadDataTemplate() {
                var bannerAreaGrid = new Grid();
                var nameScope = new NameScope();
                // The name scope is attached to the grid, so the registered name resolves only
                // inside this template instance.
                NameScope.SetNameScope(bannerAreaGrid, nameScope);
                ((INameScope)nameScope).RegisterName("BannerAreaGrid", bannerAreaGrid);
                // StyleId is set only when no value is present yet.
                if (bannerAreaGrid.StyleId == null) {
                    bannerAreaGrid.StyleId = "BannerAreaGrid";
                }
                // Row 0 is Auto and sizes to whichever banners are visible, shrinking to zero
                // height when none are. Row 1 is Star and takes all remaining height.
                bannerAreaGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                bannerAreaGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                // With zero row spacing, each banner's 5-unit bottom padding is the only gap
                // between the banner and the content below.
                bannerAreaGrid.RowSpacing = 0d;

                var viewModelProvider = new ProvideViewModelExtension { ViewModelType = typeof(BannerAreaViewModel) };
                // ProvideValue receives a null service provider, so the extension gets no XAML
                // context and must build the view model on its own.
                bannerAreaGrid.BindingContext = ((IMarkupExtension)viewModelProvider).ProvideValue(null);

                var bluetoothBanner = new Banner();
                Grid.SetRow(bluetoothBanner, 0);
                bluetoothBanner.SetValue(Layout.PaddingProperty, new Thickness(0d, 0d, 0d, 5d));
                // The banner is shown only while ShowBluetoothNotTurnedOnBanner is true on the
                // BannerAreaViewModel context.
                bluetoothBanner.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowBluetoothNotTurnedOnBanner"));
                bluetoothBanner.ActionButtonText = Translate("WellbeingNormeVan_BluetoothBanner_SwitchOnButton");
                bluetoothBanner.SetDynamicResource(VisualElement.BackgroundColorProperty, "Wellbeing.CustomBanner_BackgroundColor");
                bluetoothBanner.SetDynamicResource(Banner.ActionButtonTextFontSizeProperty, "Wellbeing.MediumFontSize");
                bluetoothBanner.SetValue(Banner.IconProperty, "\uE903");
                bluetoothBanner.SetDynamicResource(Banner.IconFontSizeProperty, "Wellbeing.DefaultIconSize");
                bluetoothBanner.SetValue(Banner.IconFontFamilyProperty, "CommonWellbeingFontIcons");
                bluetoothBanner.Message = Translate("WellbeingNormeVan_BluetoothBanner_Message");
                bluetoothBanner.SetDynamicResource(Banner.MessageFontSizeProperty, "Wellbeing.MediumFontSize");
                bluetoothBanner.SetDynamicResource(Banner.TextColorProperty, "Wellbeing.CustomBanner_TextColor");
                bluetoothBanner.SetBinding(Banner.ActionButtonCommandProperty, new Binding("NavigateToSettingsMenuCommand"));
                // The platform check runs once, at load. On platforms other than Android the
                // button is hidden, so the bound settings command cannot be invoked from this
                // banner.
                bluetoothBanner.IsActionButtonVisible = Device.RuntimePlatform == Device.Android;
                bannerAreaGrid.Children.Add(bluetoothBanner);

                var hearingAidsBanner = new Banner();
                Grid.SetRow(hearingAidsBanner, 0);
                hearingAidsBanner.SetValue(Layout.PaddingProperty, new Thickness(0d, 0d, 0d, 5d));
                hearingAidsBanner.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowHearingAidsNotConnectedBanner"));
                hearingAidsBanner.SetDynamicResource(VisualElement.BackgroundColorProperty, "Wellbeing.CustomBanner_BackgroundColor");
                hearingAidsBanner.SetDynamicResource(Banner.ActionButtonTextFontSizeProperty, "Wellbeing.MediumFontSize");
                hearingAidsBanner.SetValue(Banner.IconProperty, "\uE903");
                hearingAidsBanner.SetDynamicResource(Banner.IconFontSizeProperty, "Wellbeing.DefaultIconSize");
                hearingAidsBanner.SetValue(Banner.IconFontFamilyProperty, "CommonWellbeingFontIcons");
                hearingAidsBanner.Message = Translate("WellbeingNormeVan_HearingAidsBanner_Message");
                hearingAidsBanner.SetDynamicResource(Banner.MessageFontSizeProperty, "Wellbeing.MediumFontSize");
                hearingAidsBanner.SetDynamicResource(Banner.TextColorProperty, "Wellbeing.CustomBanner_TextColor");
                // This banner has no action text or command and keeps its button hidden, so it
                // only informs.
                hearingAidsBanner.SetValue(Banner.IsActionButtonVisibleProperty, false);
                bannerAreaGrid.Children.Add(hearingAidsBanner);

                var guestUserBanner = new Banner();
                Grid.SetRow(guestUserBanner, 0);
                guestUserBanner.SetValue(Layout.PaddingProperty, new Thickness(0d, 0d, 0d, 5d));
                guestUserBanner.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowGuestUserBanner"));
                guestUserBanner.ActionButtonText = Translate("WellbeingNormeVan_GuestMode_LogIn");
                // Unlike the other two banners, this one uses the purple background resource.
                guestUserBanner.SetDynamicResource(VisualElement.BackgroundColorProperty, "Wellbeing.CustomBannerPurple_BackgroundColor");
                guestUserBanner.SetDynamicResource(Banner.ActionButtonTextFontSizeProperty, "Wellbeing.MediumFontSize");
                guestUserBanner.SetValue(Banner.IconProperty, "\uE904");
                guestUserBanner.SetDynamicResource(Banner.IconFontSizeProperty, "Wellbeing.DefaultIconSize");
                guestUserBanner.SetValue(Banner.IconFontFamilyProperty, "CommonWellbeingFontIcons");
                guestUserBanner.Message = Translate("WellbeingNormeVan_GuestMode_Notification");
                guestUserBanner.SetDynamicResource(Banner.MessageFontSizeProperty, "Wellbeing.MediumFontSize");
                guestUserBanner.SetDynamicResource(Banner.TextColorProperty, "Wellbeing.CustomBanner_TextColor");
                guestUserBanner.SetBinding(Banner.ActionButtonCommandProperty, new Binding("NavigateToLoginUser"));
                // The login button is visible on every platform whenever the banner itself is
                // visible.
                guestUserBanner.SetValue(Banner.IsActionButtonVisibleProperty, true);
                bannerAreaGrid.Children.Add(guestUserBanner);

                var contentPresenter = new ContentPresenter();
                // The ContentPresenter fills row 1 with the content of the control that applies
                // this template.
                Grid.SetRow(contentPresenter, 1);
                bannerAreaGrid.Children.Add(contentPresenter);

                return bannerAreaGrid;
            }

            /// <summary>
            /// Each key gets a new TranslateExtension, resolved with a null service provider. A
            /// non-string result fails the cast with InvalidCastException, while a null result
            /// passes through as null.
            /// </summary>
            private static string Translate(string key) {
                var translate = new TranslateExtension { Text = key };
                return (string)((IMarkupExtension)translate).ProvideValue(null);
            }
        }
    }
}
