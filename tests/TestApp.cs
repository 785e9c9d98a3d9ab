using System;
using System.Collections.Generic;
using System.IO;
using DRALADEX;
using Host;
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
        /// <param name="backends">Backend host names and the ports of the stand-ins the test started.</param>
        public static App Start(string dataFolder = null, string packageName = "com.hicontrol.app", Action<IServiceCollection> registrations = null, Action<App> beforeStart = null,
            Dictionary<string, int> backends = null)
        {
            var settings = new HostSettings
            {
                PackageName = packageName,
                DataFolder = dataFolder ?? NewDataFolder(),
                Backends = backends ?? new Dictionary<string, int>(),
            };
            return HostApp.Start(settings, registrations, beforeStart);
        }

        public static string NewDataFolder() => Path.Combine(Path.GetTempPath(), "draladex-tests", Guid.NewGuid().ToString("N"));

        public static T Get<T>(this App app) => app.Services.GetRequiredService<T>();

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
