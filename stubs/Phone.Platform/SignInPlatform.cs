// Stand-ins for what the phone's platform project gives the sign-in part: the network state, the
// window that hosts the sign-in browser, minimizing the app and the web view's cache.
using System.Threading.Tasks;
using Component.ADB2CAuthorization.Forms;
using Component.ADB2CAuthorization.Forms.Services;
using Component.ADB2CAuthorization.Service;
using Xamarin.Essentials.Implementation;
using Xamarin.Forms;

namespace Phone.Platform
{
    /// <summary>
    /// Online unless the host turned the phone's network off (<see cref="PhoneSettings.IsOnline"/>).
    /// </summary>
    public class NetworkService : INetworkService
    {
        public bool IsConnected => PhoneSettings.IsOnline;
    }

    /// <summary>
    /// The app's window: its main page.
    /// </summary>
    public class UIContextProvider : IUIContextProvider
    {
        public object UIContext => Application.Current?.MainPage;
    }

    public class AppMinimizeService : IAppMinimizeService
    {
        public void MinimizeApp() => HeadlessForms.Events.Add("minimized the app");
    }

    public class WebViewCacheService : IWebViewCacheService
    {
        public Task DeleteAllCache()
        {
            HeadlessForms.Events.Add("cleared the web view cache");
            return Task.CompletedTask;
        }
    }
}
