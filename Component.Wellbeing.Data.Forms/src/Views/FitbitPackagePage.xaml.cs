/*
 * Debug page over the stored minute rows that binds its view model and reloads it whenever the
 * page appears.
 */
using Component.Wellbeing.Data.Processing.ViewModels.DebugPages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.Data.Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FitbitPackagePage : ContentPage
    {
        private readonly FitbitPackagePageViewModel _viewModel;

        public FitbitPackagePage(FitbitPackagePageViewModel vm)
        {
            InitializeComponent();
            BindingContext = _viewModel = vm;
        }

        /// <summary>
        /// As async void, the method returns to Xamarin.Forms at the first await, so the page can
        /// show before the rows finish loading.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The stored rows are read again each time the page is shown.
            await _viewModel.Initialize();
        }
    }
}
