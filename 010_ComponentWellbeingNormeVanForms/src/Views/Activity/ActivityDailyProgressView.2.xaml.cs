using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Views.Activity
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ActivityDailyProgressView : ContentView
	{
		/// <summary>
		/// InitializeComponent loads the compiled XAML layout; named elements are null before it
		/// runs.
		/// </summary>
		public ActivityDailyProgressView()
			=> InitializeComponent();
	}
}
