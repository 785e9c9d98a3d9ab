using System;
using System.Threading.Tasks;
using Xamarin.Essentials.Interfaces;

namespace SELLATIX.Apps.Component.PairingIdSync.Services.WebViewNavigation
{
    /// <summary>
    /// "tel:" links open the phone's dialer.
    /// </summary>
    public class WebViewPhoneNumberNavigationStrategy : IWebViewNavigationStrategy
    {
        private const string Scheme = "tel:";
        private readonly IPhoneDialer _phoneDialer;

        public WebViewPhoneNumberNavigationStrategy(IPhoneDialer phoneDialer)
        {
            _phoneDialer = phoneDialer;
        }

        public bool CanNavigate(WebViewNavigationParameter parameter)
        {
            return parameter.Url?.StartsWith(Scheme, StringComparison.OrdinalIgnoreCase) == true;
        }

        public Task Navigate(WebViewNavigationParameter parameter)
        {
            parameter.Cancel = true;
            _phoneDialer.Open(parameter.Url.Substring(Scheme.Length));
            return Task.CompletedTask;
        }
    }
}
