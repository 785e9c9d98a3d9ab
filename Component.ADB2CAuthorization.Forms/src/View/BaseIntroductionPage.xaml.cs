/*
 * Content page whose back-button handling can also be triggered from outside through
 * IBackButtonPressHandler, reusing the page's own override.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.ADB2CAuthorization.Forms.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseIntroductionPage : ContentPage, IBackButtonPressHandler
    {
        public BaseIntroductionPage()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Returns the result of OnBackButtonPressed, so subclasses overriding it decide whether
        /// the press counts as handled.
        /// </summary>
        public bool Handle()
        {
            return OnBackButtonPressed();
        }
    }
}
