/*
 * Code-behind for a XAML view that binds to a supplied view model and passes setup and cleanup
 * calls through to it.
 */
using System;
using System.Threading.Tasks;
using Component.Wellbeing.NormeVan.ViewModel;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MainMenu
	{
		private readonly MainMenuViewModel _viewModel;

		public MainMenu(MainMenuViewModel vm)
		{
			_viewModel = vm;

			// The binding context is set before InitializeComponent, so bindings created while the
			// XAML loads already see the view model.
			BindingContext = _viewModel;
			InitializeComponent();
		}

		public async Task Setup()
		{
			await _viewModel.Initialize();
		}

		public void Cleanup()
		{
			_viewModel.DeregisterEventHandlers();
		}
	}
}
