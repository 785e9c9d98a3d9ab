/*
 * Debug page that binds its view model and has it initialise every time the page appears.
 */
using Component.Wellbeing.Data.DeviceReadout.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.Data.Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceReadoutDebugPage : ContentPage
    {
        private readonly DeviceReadoutDebugViewModel _viewModel;

        public DeviceReadoutDebugPage(DeviceReadoutDebugViewModel vm)
        {
            InitializeComponent();
            // The same instance is kept in a field for OnAppearing and set as the binding context
            // for the XAML.
            BindingContext = _viewModel = vm;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Reloads the stored values and the device's live values on every appearance.
            _viewModel.Initialize();
        }
    }
}
