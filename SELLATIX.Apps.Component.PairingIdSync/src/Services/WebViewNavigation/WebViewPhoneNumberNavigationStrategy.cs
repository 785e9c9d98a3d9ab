/*
 * Handles "tel:" links. The scheme base class matches the link, marks the navigation as cancelled
 * and passes the text after "tel:" here, and that text goes to the phone dialer.
 */
using System.Threading.Tasks;
using Xamarin.Essentials.Interfaces;

namespace SELLATIX.Apps.Component.PairingIdSync.Services.WebViewNavigation
{
    /// <summary>
    /// "tel:" links open the phone's dialer.
    /// </summary>
    public class WebViewPhoneNumberNavigationStrategy : WebViewSchemeNavigationStrategy
    {
        private readonly IPhoneDialer _phoneDialer;

        public WebViewPhoneNumberNavigationStrategy(IPhoneDialer phoneDialer) : base("tel:")
        {
            _phoneDialer = phoneDialer;
        }

        protected override Task Open(string address)
        {
            _phoneDialer.Open(address);
            return Task.CompletedTask;
        }
    }
}
