/*
 * Only builds the XAML controls; with no BindingContext set here, the view inherits its parent's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELLATIX.Apps.Component.RemoteControl.Forms.Views
{
    public partial class ModesBannerView : ContentView
    {
		public ModesBannerView()
        {
            InitializeComponent();
        }
    }
}
