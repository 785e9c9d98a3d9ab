/*
 * Opens mailto links in the phone's mail composer. The base class matches the "mailto:" scheme and
 * passes the address on to Open.
 */
using System.Threading.Tasks;
using Xamarin.Essentials.Interfaces;

namespace SELLATIX.Apps.Component.PairingIdSync.Services.WebViewNavigation
{
    /// <summary>
    /// "mailto:" links open the phone's mail app.
    /// </summary>
    public class WebViewEmailNavigationStrategy : WebViewSchemeNavigationStrategy
    {
        private readonly IEmail _email;

        public WebViewEmailNavigationStrategy(IEmail email) : base("mailto:")
        {
            _email = email;
        }

        protected override Task Open(string address)
        {
            // Everything after the first "?" is dropped, so "x?subject=Hi" gives "x". The subject
            // and body are sent empty.
            return _email.ComposeAsync(string.Empty, string.Empty, address.Split('?')[0]);
        }
    }
}
