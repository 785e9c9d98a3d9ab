/*
 * A page bound to the hearing activity dashboard view model it is given, which ties the view model
 * to the page's visibility: Initialize runs on each appearance and DeregisterEventHandlers on each
 * disappearance.
 */
using Component.Wellbeing.NormeVan.ViewModel.HearingActivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Views.HearingActivity
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HearingActivityDashboard : ContentPage
    {
        private readonly HearingActivityDashboardViewModel _hearingActivityDashboardViewModel;

        public HearingActivityDashboard(HearingActivityDashboardViewModel vm)
        {
            InitializeComponent();
            BindingContext = _hearingActivityDashboardViewModel = vm;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // OnAppearing is async void, so the page does not wait for Initialize, and an
            // exception from it is not caught here.
            await _hearingActivityDashboardViewModel.Initialize();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Deregistration runs on every disappearance, so a later appearance depends on
            // Initialize to set the handlers up again.
            _hearingActivityDashboardViewModel.DeregisterEventHandlers();
        }
    }
}
