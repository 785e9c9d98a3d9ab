using SELLATIX.Apps.Component.PairingIdSync.Services.WebViewNavigation;
using SELLATIX.Apps.Component.PairingIdSync.ViewModel;
using Xamarin.Forms;

namespace SELLATIX.Apps.Component.PairingIdSync.View
{
    /// <summary>
    /// The setup web app in a web view. Each navigation goes to the view model's
    /// NavigatedCommand, which may take it over instead of the web view.
    /// </summary>
    public class HiSetupView : ContentPage
    {
        public HiSetupView(HiSetupViewModel viewModel)
        {
            BindingContext = viewModel;
            var webView = new WebView { AutomationId = "SetupWebView" };
            webView.SetBinding(WebView.SourceProperty, nameof(HiSetupViewModel.WebViewSource));
            webView.Navigating += (sender, e) =>
            {
                var parameter = new WebViewNavigationParameter { Url = e.Url };
                viewModel.NavigatedCommand.Execute(parameter);
                e.Cancel = parameter.Cancel;
            };
            Content = webView;
        }
    }
}
