/*
 * Contract for handing a navigation of the setup web view over for handling.
 */
using System.Threading.Tasks;

namespace SELLATIX.Apps.Component.PairingIdSync.Services.WebViewNavigation
{
    public interface IWebViewNavigationService
    {
        Task WebViewNavigatingTo(WebViewNavigationParameter parameter);
    }
}
