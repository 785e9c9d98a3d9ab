/*
 * Builds the introduction page from compiled XAML and binds it to the view model passed into its
 * constructor.
 */
using SELLATIX.Apps.Component.ADB2CAuthorization.ViewModel.NorriVio;
using Xamarin.Forms.Xaml;

namespace SELLATIX.Apps.Component.ADB2CAuthorization.Forms.View.NorriVio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IntroductionPage : BaseIntroductionPage
    {
        public IntroductionPage(IntroductionViewModel introductionViewModel)
        {
            // Set before InitializeComponent, so the XAML elements are created with this view
            // model as their binding context.
            BindingContext = introductionViewModel;
            InitializeComponent();
        }
    }
}
