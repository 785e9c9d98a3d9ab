/*
 * Popup page showing a carousel of feature items, with two gradient images that hint at more
 * content above or below. The constructor picks the gradient from the current background color and
 * gives the same image source to both indicators. Both the ScrollView_Scrolled handler and
 * carousel item changes lead into ShowOrHideScrollIndicators, which finds the current item's
 * scroll view and sets each indicator's visibility from its offset.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Color = System.Drawing.Color;
using System.Reflection;
using System.Threading.Tasks;
using Component.Contracts;
using Microsoft.Extensions.DependencyInjection;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Component.Onboarding.Forms.Views
{
    [ExcludeFromCodeCoverage]
    public partial class FeaturePageShell : PopupPage
    {
        public FeaturePageShell()
        {
            InitializeComponent();
            var activeColor = Onboarding.Startup.ServiceProvider.GetService<IColorRepository>().Retrieve(ColorKeys.BackgroundColor).Result;
            // Only a color equal to Color.White or Color.Black maps to an embedded gradient
            // resource; any other color yields an empty resource name.
            GradientImageResource = activeColor == Color.White ? "Component.Onboarding.Forms.Resources.white_gradient.png" : activeColor == Color.Black ? "Component.Onboarding.Forms.Resources.black_gradient.png" : "";
            ScrollIndicator = ImageSource.FromResource(GradientImageResource, typeof(FeaturePageShell).GetTypeInfo().Assembly);
            ScrollDownIndicator.Source = ScrollIndicator;
            ScrollUpIndicator.Source = ScrollIndicator;
            // On each item change, the new item's scroll view goes back to the top and the
            // indicators are recomputed for offset 0.
            FeatureCarouselView.CurrentItemChanged += (sender, args) => { ShowOrHideScrollIndicators(0, true); };
        }

        public string GradientImageResource { get; set; }

        public ImageSource ScrollIndicator { get; set; }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            ShowOrHideScrollIndicators(e.ScrollY);
        }

        private async Task ShowOrHideScrollIndicators(double scrollY, bool scrollUp = false)
        {
            // The current item must sit two levels below its ScrollView; if the item or either
            // parent is null, the method returns without changing the indicators.
            var scrollView = (ScrollView)((View)FeatureCarouselView.CurrentItem)?.Parent?.Parent;
            if (scrollView == null)
            {
                return;
            }

            if (scrollUp)
            {
                await scrollView.ScrollToAsync(0, 0, false);
            }

            // Example: content 1000, carousel 600 and scrollY 380 give 400 > 396, so the down
            // indicator shows; at scrollY 384 it hides.
            var barIsVisible = (scrollView.ContentSize.Height - FeatureCarouselView.Height) > scrollY + 16;
            ScrollDownIndicator.IsVisible = barIsVisible;
            ScrollUpIndicator.IsVisible = scrollY > 0;
        }

        protected override void OnDisappearing()
        {
            // Resetting here means a reopened instance starts from the first item.
            FeatureCarouselView.Position = 0;
            base.OnDisappearing();
        }
    }
}
