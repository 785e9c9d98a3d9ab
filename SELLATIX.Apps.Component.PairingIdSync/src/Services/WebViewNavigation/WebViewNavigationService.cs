/*
 * Routes every web-view navigation to exactly one strategy. The strategies are tried in a fixed
 * order, and the first whose CanNavigate accepts the parameter performs the navigation. That
 * strategy may set the parameter's Cancel flag, which the caller reads back once the call returns.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SELLATIX.Apps.Component.PairingIdSync.Services.WebViewNavigation
{
    /// <summary>
    /// Hands each navigation to the first strategy that takes it; the default strategy, last,
    /// takes every one.
    /// </summary>
    public class WebViewNavigationService : IWebViewNavigationService
    {
        private readonly IReadOnlyList<IWebViewNavigationStrategy> _strategies;

        public WebViewNavigationService(
            WebViewEmailNavigationStrategy emailNavigationStrategy,
            WebViewPhoneNumberNavigationStrategy phoneNumberNavigationStrategy,
            WebViewExitUrlNavigationStrategy exitUrlNavigationStrategy,
            WebViewBrowserNavigationStrategy browserNavigationStrategy,
            WebViewDefaultNavigationStrategy defaultNavigationStrategy)
        {
            // The array order is the priority: mail and phone schemes come first, then exit and
            // browser addresses, then the default. The default must stay last. If no strategy
            // accepted, First would throw InvalidOperationException.
            _strategies = new IWebViewNavigationStrategy[] { emailNavigationStrategy, phoneNumberNavigationStrategy, exitUrlNavigationStrategy, browserNavigationStrategy, defaultNavigationStrategy };
        }

        public Task WebViewNavigatingTo(WebViewNavigationParameter parameter)
        {
            return _strategies.First(strategy => strategy.CanNavigate(parameter)).Navigate(parameter);
        }
    }
}
