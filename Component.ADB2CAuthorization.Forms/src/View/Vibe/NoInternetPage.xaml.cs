using Component.ADB2CAuthorization.ViewModel;
using Xamarin.Forms.Xaml;

namespace Component.ADB2CAuthorization.Forms.View.Vibe
{
    /// <summary>
    /// Shown when sign-up is tapped without a connection; Retry goes back once the phone is online.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoInternetPage : BaseIntroductionPage
    {
        public NoInternetPage(NoInternetViewModel noInternetViewModel)
        {
            BindingContext = noInternetViewModel;
            InitializeComponent();
        }
    }
}
