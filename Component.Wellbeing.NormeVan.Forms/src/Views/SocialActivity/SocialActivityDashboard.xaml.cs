/*
 * Xamarin.Forms page that binds to an injected dashboard view model, starting its asynchronous
 * initialization whenever the page appears and deregistering its event handlers whenever it
 * disappears.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Component.Wellbeing.NormeVan.ViewModel.SocialActivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Views.SocialActivity
{
    [SuppressMessage("ReSharper", "UnusedMember.Global")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SocialActivityDashboard : ContentPage
    {
        private readonly SocialActivityDashboardViewModel _socialActivityDashboardViewModel;
        
        public SocialActivityDashboard(SocialActivityDashboardViewModel vm)
        {
            InitializeComponent();
            // One instance serves as binding source and as the field both lifecycle overrides use.
            BindingContext = _socialActivityDashboardViewModel = vm;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so a revisited page initializes again after OnDisappearing
            // deregistered handlers.
            await _socialActivityDashboardViewModel.Initialize();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            _socialActivityDashboardViewModel.DeregisterEventHandlers();
        }
    }
}
