/*
 * Code-behind for a XAML view whose markup is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace Component.HearingAsAService.Forms.Views.ContentViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LicenseStatusView
	{
		/// <summary>
		/// InitializeComponent builds the child elements declared in the XAML markup.
		/// </summary>
		public LicenseStatusView() => InitializeComponent();
	}
}
