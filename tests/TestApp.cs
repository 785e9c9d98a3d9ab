using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Component.ADB2CAuthorization.Service;
using Component.Contracts;
using DRALADEX;
using Host;
using LicenseBackend;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FrontEnd.Tests
{
    /// <summary>
    /// Starts the App as the host does, on a phone with a data folder of its own.
    /// </summary>
    public static class TestApp
    {
        /// <summary>
        /// The local port of this run's backend stand-ins.
        /// </summary>
        public static readonly int BackendPort = FreePort();

        /// <summary>
        /// The local port of this run's licence server stand-in.
        /// </summary>
        public static readonly int LicensePort = FreePort();

        public static App Start(string dataFolder = null, string packageName = "com.hicontrol.app", Action<IServiceCollection> registrations = null, Action<App> beforeStart = null, Action<HostSettings> settings = null)
        {
            var hostSettings = new HostSettings
            {
                PackageName = packageName,
                DataFolder = dataFolder ?? NewDataFolder(),
            };
            foreach (var url in UrlService.DraladexUseCaseApiBaseUrls.Values)
            {
                hostSettings.Backends[new Uri(url).Host] = BackendPort;
            }
            foreach (var host in LicenseServer.HostNames)
            {
                hostSettings.Backends[host] = LicensePort;
            }
            settings?.Invoke(hostSettings);
            return HostApp.Start(hostSettings, registrations, beforeStart);
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static string NewDataFolder() => Path.Combine(Path.GetTempPath(), "draladex-tests", Guid.NewGuid().ToString("N"));

        public static T Get<T>(this App app) => app.Services.GetRequiredService<T>();

        /// <summary>
        /// Opens the debug page over the start page.
        /// </summary>
        public static void ShowDebugPage(this App app) => Run(app.Get<INavigationService>().NavigateAsync(DRALADEX.Core.DebugPages.Startup.DebugPagePath));

        /// <summary>
        /// Runs <paramref name="work"/> on the app's main thread until it has completed.
        /// </summary>
        public static void Run(System.Threading.Tasks.Task work)
        {
            Phone.Platform.HeadlessForms.Dispatcher.RunUntil(work, TimeSpan.FromSeconds(10));
            Screen.Pump();
        }
    }
}
