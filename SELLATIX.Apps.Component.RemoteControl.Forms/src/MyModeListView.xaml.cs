/*
 * A full page rather than a view: builds its XAML controls and binds them to a MyModeListViewModel
 * from the service provider.
 */
using SELLATIX.Apps.Component.RemoteControl.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELLATIX.Apps.Component.RemoteControl.Forms.Views
{
    public partial class MyModeListView : ContentPage
    {
		public MyModeListView()
        {
            InitializeComponent();
            BindingContext = Startup.ServiceProvider.GetService<MyModeListViewModel>();
        }
    }
}
