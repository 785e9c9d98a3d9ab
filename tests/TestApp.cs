using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Component.Contracts;
using DigitalAssistant.Backend;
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
        /// The local port of this run's pairing backend and fitting web app stand-in.
        /// </summary>
        public static readonly int PairingPort = FreePort(BackendPort);

        /// <summary>
        /// The local port of this run's wellbeing upload stand-in.
        /// </summary>
        public static readonly int WellbeingBackendPort = FreePort(BackendPort, PairingPort);

        /// <summary>
        /// The local port of this run's licence server stand-in.
        /// </summary>
        public static readonly int LicensePort = FreePort(BackendPort, PairingPort, WellbeingBackendPort);

        /// <summary>
        /// The local port of this run's digital assistant backend stand-in.
        /// </summary>
        public static readonly int DigitalAssistantPort = FreePort(BackendPort, PairingPort, WellbeingBackendPort, LicensePort);

        public static App Start(string dataFolder = null, string packageName = "com.hicontrol.app", Action<IServiceCollection> registrations = null, Action<App> beforeStart = null, Action<HostSettings> settings = null)
        {
            var hostSettings = new HostSettings
            {
                PackageName = packageName,
                DataFolder = dataFolder ?? NewDataFolder(),
            };
            foreach (var host in HostApp.AccountHosts)
            {
                hostSettings.Backends[host] = BackendPort;
            }
            foreach (var host in HostApp.PairingHosts)
            {
                hostSettings.Backends[host] = PairingPort;
            }
            foreach (var host in HostApp.WellbeingHosts)
            {
                hostSettings.Backends[host] = WellbeingBackendPort;
            }
            foreach (var host in LicenseServer.HostNames)
            {
                hostSettings.Backends[host] = LicensePort;
            }
            foreach (var host in DigitalAssistantServer.HostNames)
            {
                hostSettings.Backends[host] = DigitalAssistantPort;
            }
            settings?.Invoke(hostSettings);
            return HostApp.Start(hostSettings, registrations, beforeStart);
        }

        private static int FreePort(params int[] taken)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return Array.IndexOf(taken, port) >= 0 ? FreePort(taken) : port;
        }

        public static string NewDataFolder() => Path.Combine(Path.GetTempPath(), "draladex-tests", Guid.NewGuid().ToString("N"));

        public static T Get<T>(this App app) => app.Services.GetRequiredService<T>();

        /// <summary>
        /// The app's stored setting <paramref name="key"/>.
        /// </summary>
        public static T Setting<T>(this App app, Component.Contracts.Models.ConfigurationKey<T> key)
        {
            return Run(app.Get<IConfigurationService>().GetConfiguration(key));
        }

        /// <summary>
        /// Signs in from the introduction page and completes the first fit that follows.
        /// </summary>
        public static void SignIn()
        {
            Screen.Tap("TA-GoToSignUpPage");
            Screen.Tap("NextButton");
            Screen.Tap("Finish fitting");
        }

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

        /// <summary>
        /// Runs <paramref name="work"/> on the app's main thread and gives its result.
        /// </summary>
        public static T Run<T>(System.Threading.Tasks.Task<T> work)
        {
            Run((System.Threading.Tasks.Task)work);
            return work.Result;
        }

        /// <summary>
        /// Taps <paramref name="name"/> <paramref name="times"/> times.
        /// </summary>
        public static void Tap(string name, int times)
        {
            for (var tap = 0; tap < times; tap++)
            {
                Screen.Tap(name);
            }
        }

        /// <summary>
        /// The screen's text with line ends as on every system.
        /// </summary>
        public static string Lines(string screen) => screen.Replace("\r", string.Empty);

        /// <summary>
        /// How many entries of the app's log contain <paramref name="text"/>.
        /// </summary>
        public static int LogCount(string text) => RENBEVIA.Foundation.Logger.Log.Instance.GetAllEntries().Count(entry => entry.Content.Contains(text));

        /// <summary>
        /// Runs the app's main thread until <paramref name="done"/> holds (work that the app does
        /// in the background); fails after a few seconds.
        /// </summary>
        public static void RunUntil(Func<bool> done)
        {
            Run(Until());

            async System.Threading.Tasks.Task Until()
            {
                var end = DateTime.UtcNow.AddSeconds(8);
                while (!done())
                {
                    if (DateTime.UtcNow > end)
                    {
                        throw new TimeoutException("The app did not get there.");
                    }
                    await System.Threading.Tasks.Task.Delay(20);
                }
            }
        }
    }
}
