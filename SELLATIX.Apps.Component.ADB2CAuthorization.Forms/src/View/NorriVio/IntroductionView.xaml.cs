/*
 * Code-behind for a content view compiled from XAML, whose constructor only loads that markup.
 */
using SELLATIX.Apps.Component.ADB2CAuthorization.Forms.MarkupExtension;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELLATIX.Apps.Component.ADB2CAuthorization.Forms.View.NorriVio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IntroductionView : ContentView
    {
        public IntroductionView()
        {
            // Without this call, the elements declared in the XAML are never created.
            InitializeComponent();
        }
    }
}
