/*
 * Code-behind for a content view whose layout is defined entirely in compiled XAML.
 */
using Component.Onboarding.Forms.Helper;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Onboarding.Forms.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [ExcludeFromCodeCoverage]
    public partial class CloseButton : ContentView
    {
        public CloseButton()
        {
            // Loads the paired XAML markup. Without this call, the view has no content.
            InitializeComponent();
        }
    }
}
