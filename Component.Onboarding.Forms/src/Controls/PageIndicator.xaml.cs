/*
 * Code-behind for a content view defined in compiled XAML, with no state or behavior here.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Onboarding.Forms.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [ExcludeFromCodeCoverage]
    public partial class PageIndicator : ContentView
    {
        public PageIndicator()
        {
            // Creates the controls declared in the paired markup.
            InitializeComponent();
        }
    }
}
