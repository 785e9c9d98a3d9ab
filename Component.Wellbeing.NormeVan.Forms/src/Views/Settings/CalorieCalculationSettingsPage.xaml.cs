/*
 * Calorie calculation settings page that receives its view model from the constructor, binds the
 * XAML to it and awaits the view model's initialization each time the page appears.
 */
using Component.Wellbeing.NormeVan.Forms.Views.CustomView;
using Component.Wellbeing.NormeVan.ViewModel.Settings;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Views.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalorieCalculationSettingsPage : ContentPage
    {
        private readonly CalorieCalculationSettingsViewModel _viewModel;
        public CalorieCalculationSettingsPage(CalorieCalculationSettingsViewModel vm)
        {
            _viewModel = vm;
            // Set before InitializeComponent, so the XAML bindings attach to the view model as
            // they are created.
            this.BindingContext = vm;
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            // base.OnAppearing runs only after Initialize completes.
            await _viewModel.Initialize();
            base.OnAppearing();
        }
    }
}
