/*
 * Shows a compiled XAML introduction page whose bindings take their values from the
 * NoInternetViewModel passed to its constructor.
 */
namespace Component.ADB2CAuthorization.Forms.View.NorriVio {
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoInternetPage : Component.ADB2CAuthorization.Forms.View.BaseIntroductionPage {
        
        public NoInternetPage(Component.ADB2CAuthorization.ViewModel.NoInternetViewModel noInternetViewModel) {
            // The view model is assigned before InitializeComponent, so bindings built from the
            // XAML have their source as soon as they are created.
            this.BindingContext = noInternetViewModel;
            this.InitializeComponent();
        }
    }
}
