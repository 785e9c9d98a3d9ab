/*
 * Shows the step counter dashboard page bound to an injected view model, which it initializes
 * whenever the page appears and whose event handlers it deregisters whenever the page disappears.
 */
using System;
using Component.Wellbeing.NormeVan.ViewModel.StepCounter;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Views.StepCounter
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StepCounterDashboard : ContentPage
	{
		private readonly StepCounterDashboardViewModel _stepCounterDashboardViewModel;

		public StepCounterDashboard(StepCounterDashboardViewModel vm)
		{
			InitializeComponent();
			// The field keeps the same instance as the binding context, so the lifecycle overrides
			// can call it without casting BindingContext.
			BindingContext = _stepCounterDashboardViewModel = vm;
		}

		protected override async void OnAppearing()
		{
			base.OnAppearing();
			await _stepCounterDashboardViewModel.Initialize();
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			_stepCounterDashboardViewModel.DeregisterEventHandlers();
		}
	}
}
