/*
 * Xamarin.Forms content page whose layout comes from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DRALADEX.Core.DebugPages.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DebugPage : ContentPage
    {
		public DebugPage () => InitializeComponent ();
    }
}
