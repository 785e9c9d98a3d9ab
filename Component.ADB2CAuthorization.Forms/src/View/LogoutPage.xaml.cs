/*
 * Logout page bound to an injected LogoutViewModel; callers run Setup to initialize the view model
 * and get its success flag.
 */
using Component.ADB2CAuthorization.ViewModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.ADB2CAuthorization.Forms.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogoutPage : ContentPage
    {
        private readonly LogoutViewModel _viewModel;

        public LogoutPage(LogoutViewModel vm)
        {
            _viewModel = vm;
            // Assigned before InitializeComponent so XAML bindings resolve against the view model
            // immediately.
            BindingContext = _viewModel;

            InitializeComponent();
        }

        /// <summary>
        /// Awaits the view model's Initialize and passes its boolean result back unchanged.
        /// </summary>
        public async Task<bool> Setup()
        {
            return await _viewModel.Initialize();
        }
    }
}
