/*
 * Defines a Xamarin.Forms content view whose layout comes from its XAML, which is compiled rather
 * than parsed at runtime.
 */
using System.CodeDom.Compiler;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GuestModePopup : ContentView
    {
        public GuestModePopup()
        {
            // Builds the view's elements from the XAML; this must run before any named child
            // element is used.
            InitializeComponent();
        }
    }
}
