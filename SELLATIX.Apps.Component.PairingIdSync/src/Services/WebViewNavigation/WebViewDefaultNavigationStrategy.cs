/*
 * Catch-all strategy: it accepts every navigation and only logs the URL. It leaves Cancel unset,
 * so the web view loads the page itself.
 */
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace SELLATIX.Apps.Component.PairingIdSync.Services.WebViewNavigation
{
    /// <summary>
    /// The web view loads the page itself.
    /// </summary>
    public class WebViewDefaultNavigationStrategy : IWebViewNavigationStrategy
    {
        private readonly ILogger<WebViewDefaultNavigationStrategy> _logger;

        public WebViewDefaultNavigationStrategy(ILogger<WebViewDefaultNavigationStrategy> logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Returns true for every parameter, including one whose Url is null or relative.
        /// </summary>
        public bool CanNavigate(WebViewNavigationParameter parameter) => true;

        public Task Navigate(WebViewNavigationParameter parameter)
        {
            _logger.LogInformation("Web view loads {Url}", parameter.Url);
            return Task.CompletedTask;
        }
    }
}
