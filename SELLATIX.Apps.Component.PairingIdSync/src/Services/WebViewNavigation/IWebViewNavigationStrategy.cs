using System.Threading.Tasks;

namespace SELLATIX.Apps.Component.PairingIdSync.Services.WebViewNavigation
{
    /// <summary>
    /// Handles one kind of web view navigation. A strategy that takes a navigation over sets
    /// Cancel before its first await, while the web view still waits for the answer.
    /// </summary>
    public interface IWebViewNavigationStrategy
    {
        bool CanNavigate(WebViewNavigationParameter parameter);

        Task Navigate(WebViewNavigationParameter parameter);
    }
}
