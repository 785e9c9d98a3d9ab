/*
 * Xamarin.Forms page for the physical activity dashboard view model, which calls Initialize each
 * time the page appears and DeregisterEventHandlers when it disappears.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Component.Wellbeing.NormeVan.ViewModel.PhysicalActivity;
using Component.Wellbeing.NormeVan.Forms.Resources;
using Component.Wellbeing.NormeVan.Forms.Converters;

namespace Component.Wellbeing.NormeVan.Forms.Views.PhysicalActivity
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PhysicalActivityDashboard : ContentPage
	{
		private readonly PhysicalActivityDashboardViewModel _physicalActivityDashboardViewModel;

		public PhysicalActivityDashboard(PhysicalActivityDashboardViewModel vm)
		{
			InitializeComponent();

			// One view model instance is both the binding source and the field the lifecycle
			// overrides call.
			BindingContext = _physicalActivityDashboardViewModel = vm;
		}

		protected override async void OnAppearing()
		{
			base.OnAppearing();

			// Runs on every appearance, not only the first, so Initialize may run several times
			// per page.
			await _physicalActivityDashboardViewModel.Initialize();
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();

			// Mirrors the Initialize call in OnAppearing.
			_physicalActivityDashboardViewModel.DeregisterEventHandlers();
		}
    }
}
