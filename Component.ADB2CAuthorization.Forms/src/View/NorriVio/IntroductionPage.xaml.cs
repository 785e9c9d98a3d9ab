/*
 * Xamarin.Forms page that receives its view model through the constructor and binds to it.
 */
using Component.ADB2CAuthorization.ViewModel.NorriVio;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.ADB2CAuthorization.Forms.View.NorriVio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IntroductionPage : BaseIntroductionPage
    {
        public IntroductionPage(IntroductionViewModel introductionViewModel)
        {
            // Assigned before InitializeComponent, so bindings created while the compiled XAML
            // loads already resolve against this view model.
            BindingContext = introductionViewModel;

            InitializeComponent();
        }
    }
}
