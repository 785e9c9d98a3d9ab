/*
 * Sends links on either external host to the phone's browser instead of loading them in the web
 * view.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials.Interfaces;

namespace SELLATIX.Apps.Component.PairingIdSync.Services.WebViewNavigation
{
    /// <summary>
    /// Pages of the brand's home site open in the phone's browser.
    /// </summary>
    public class WebViewBrowserNavigationStrategy : IWebViewNavigationStrategy
    {
        private readonly IBrowser _browser;

        public WebViewBrowserNavigationStrategy(IBrowser browser)
        {
            _browser = browser;
        }

        public bool CanNavigate(WebViewNavigationParameter parameter)
        {
            // Only the host is compared, so any path on either host matches. Relative or malformed
            // URLs fail TryCreate and return false.
            return Uri.TryCreate(parameter.Url, UriKind.Absolute, out var uri)
                && (uri.Host == new Uri(Config.ExternalHostUrl).Host || uri.Host == new Uri(Config.ExternalHostUrlChina).Host);
        }

        public Task Navigate(WebViewNavigationParameter parameter)
        {
            // Cancel is set before awaiting, so the web view drops its own load while the browser
            // opens.
            parameter.Cancel = true;
            return _browser.OpenAsync(new Uri(parameter.Url));
        }
    }
}
