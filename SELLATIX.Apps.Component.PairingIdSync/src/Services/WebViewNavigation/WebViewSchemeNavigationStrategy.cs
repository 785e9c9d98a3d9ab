using System;
using System.Threading.Tasks;

namespace SELLATIX.Apps.Component.PairingIdSync.Services.WebViewNavigation
{
    /// <summary>
    /// Links of one address scheme ("mailto:", "tel:") open in a phone app instead of the web view.
    /// </summary>
    public abstract class WebViewSchemeNavigationStrategy : IWebViewNavigationStrategy
    {
        private readonly string _scheme;

        protected WebViewSchemeNavigationStrategy(string scheme)
        {
            _scheme = scheme;
        }

        public bool CanNavigate(WebViewNavigationParameter parameter)
        {
            return parameter.Url?.StartsWith(_scheme, StringComparison.OrdinalIgnoreCase) == true;
        }

        public Task Navigate(WebViewNavigationParameter parameter)
        {
            parameter.Cancel = true;
            return Open(parameter.Url.Substring(_scheme.Length));
        }

        /// <summary>
        /// Opens the address that follows the scheme.
        /// </summary>
        protected abstract Task Open(string address);
    }
}
