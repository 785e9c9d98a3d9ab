/*
 * Shows the log page and clears any list row selection as soon as it is made.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace DRALADEX.Core.DebugPages.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogPage : ContentPage {
		public LogPage() {
			InitializeComponent();
			// Removing first keeps the handler attached only once; removing a handler that was
			// never attached does nothing.
			LogList.ItemSelected -= new System.EventHandler<SelectedItemChangedEventArgs>(LogListOnItemSelected);
			LogList.ItemSelected += new System.EventHandler<SelectedItemChangedEventArgs>(LogListOnItemSelected);
		}
		/// <summary>
		/// Setting SelectedItem back to null stops a tapped row from staying selected.
		/// </summary>
		private void LogListOnItemSelected(object sender, SelectedItemChangedEventArgs selectedItemChangedEventArgs) {
            (sender as ListView).SelectedItem = null;
		}
    }
}
