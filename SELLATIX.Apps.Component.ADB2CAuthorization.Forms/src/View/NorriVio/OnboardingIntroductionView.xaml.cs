using SELLATIX.Apps.Component.ADB2CAuthorization.ViewModel.NorriVio;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELLATIX.Apps.Component.ADB2CAuthorization.Forms.View.NorriVio
{
    /// <summary>
    /// The OnBoardingView
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnboardingIntroductionView : ContentView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OnboardingIntroductionView"/> class.
        /// </summary>
        /// <param name="onboardingIntroductionViewModel">The onboardingView model.</param>
        public OnboardingIntroductionView(OnboardingIntroductionViewModel onboardingIntroductionViewModel)
        {
            // BindingContext is set before InitializeComponent, so the XAML bindings, including
            // the IsInternetConnected trigger and the child views bound to ".", resolve against
            // this view model from the start.
            BindingContext = onboardingIntroductionViewModel;
            InitializeComponent();
        }
    }
}
