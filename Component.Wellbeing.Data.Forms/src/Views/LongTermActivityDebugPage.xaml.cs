/*
 * Debug page that receives its view model through the constructor, binds to it, and asks it to
 * initialize each time the page appears.
 */
using Component.Wellbeing.Data.Processing.ViewModels.DebugPages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.Data.Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LongTermActivityDebugPage : ContentPage
    {
        private readonly LongTermActivityDebugPageViewModel _longTermActivityDebugPageViewModel;

        public LongTermActivityDebugPage(LongTermActivityDebugPageViewModel vm)
        {
            InitializeComponent();
            // One instance serves as the binding source and the field, so Initialize updates what
            // the XAML shows.
            BindingContext = this._longTermActivityDebugPageViewModel = vm;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // OnAppearing runs on every appearance, so Initialize runs again whenever the page is
            // shown.
            await this._longTermActivityDebugPageViewModel.Initialize();
        }
    }
}
