/*
 * Builds a XAML-compiled introduction page whose bindings resolve against the NoInternetViewModel
 * passed to its constructor.
 */
using SELLATIX.Apps.Component.ADB2CAuthorization.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELLATIX.Apps.Component.ADB2CAuthorization.Forms.View.NorriVio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoInternetPage : BaseIntroductionPage
    {
        public NoInternetPage(NoInternetViewModel noInternetViewModel) 
        {
            // Assigned before InitializeComponent, so the view model is already the binding
            // context when the XAML elements are created.
            BindingContext = noInternetViewModel;
            InitializeComponent();
        }
    }
}
