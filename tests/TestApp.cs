using System;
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
        public static App Start(string dataFolder = null, string packageName = "com.hicontrol.app", Action<IServiceCollection> registrations = null, Action<App> beforeStart = null)
        {
            var settings = new HostSettings
            {
                PackageName = packageName,
                DataFolder = dataFolder ?? NewDataFolder(),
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
