/*
 * Shows a Xamarin.Forms debug page for sync reminders, binding it to a view model that is
 * initialized whenever the page appears.
 */
using Component.Wellbeing.Data.Processing.ViewModels.DebugPages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.Data.Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SyncReminderDebugPage : ContentPage
    {
        private readonly SyncReminderDebugPageViewModel _syncReminderDebugPageViewModel;

        public SyncReminderDebugPage(SyncReminderDebugPageViewModel vm)
        {
            InitializeComponent();
            // The same instance is kept in the field so that OnAppearing can initialize the object
            // the XAML bindings read.
            BindingContext = _syncReminderDebugPageViewModel = vm;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // This runs on every appearance, so Initialize is called again each time the page is
            // shown.
            await _syncReminderDebugPageViewModel.Initialize();
        }
    }
}
