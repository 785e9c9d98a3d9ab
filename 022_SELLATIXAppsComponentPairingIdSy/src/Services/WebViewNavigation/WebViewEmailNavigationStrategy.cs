using System;
using System.Threading.Tasks;
using Xamarin.Essentials.Interfaces;

namespace SELLATIX.Apps.Component.PairingIdSync.Services.WebViewNavigation
{
    /// <summary>
    /// "mailto:" links open the phone's mail app.
    /// </summary>
    public class WebViewEmailNavigationStrategy : IWebViewNavigationStrategy
    {
        private const string Scheme = "mailto:";
        private readonly IEmail _email;

        public WebViewEmailNavigationStrategy(IEmail email)
        {
            _email = email;
        }

        public bool CanNavigate(WebViewNavigationParameter parameter)
        {
            return parameter.Url?.StartsWith(Scheme, StringComparison.OrdinalIgnoreCase) == true;
        }

        public Task Navigate(WebViewNavigationParameter parameter)
        {
            parameter.Cancel = true;
            var recipient = parameter.Url.Substring(Scheme.Length).Split('?')[0];
            return _email.ComposeAsync(string.Empty, string.Empty, recipient);
        }
    }
}
