/*
 * Builds the onboarding view from its compiled XAML and binds its controls to the supplied view
 * model.
 */
using Component.Wellbeing.NormeVan.ViewModel.Onboarding;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Views.Onboarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WellbeingOnboardingPage : ContentView
    {
        public WellbeingOnboardingPage(WellbeingOnboardingViewModel viewModel)
        {
            InitializeComponent();

            // Set after InitializeComponent, so the child controls it created inherit this
            // context.
            this.BindingContext = viewModel;
        }
    }
}
