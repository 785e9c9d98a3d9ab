/*
 * Content view whose XAML is loaded at run time rather than compiled, bound to a
 * DirectionalHearingViewModel resolved from the core RemoteControl service provider.
 */
using SELLATIX.Apps.Component.RemoteControl.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELLATIX.Apps.Component.RemoteControl.Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class DirectionalHearingView : ContentView
    {
        public DirectionalHearingView()
        {
            InitializeComponent();
            // Assigned after InitializeComponent, so the bindings created while loading start with
            // no context and update when it is set.
            BindingContext = RemoteControl.Startup.ServiceProvider.GetService<DirectionalHearingViewModel>();
        }
    }
}
