/*
 * Wires the wellbeing forms layer into dependency injection and navigation. ConfigureServices
 * registers five pages and delegates to the processing and device-readout startups. Configure must
 * run after the service provider is built: it initialises those two modules, then maps each page
 * to a navigation path in the view repository.
 */
using Component.Contracts;
using Component.Wellbeing.Contracts;
using Component.Wellbeing.Data.DeviceReadout;
using Component.Wellbeing.Data.Forms.Views;
using Component.Wellbeing.Data.Processing;
using Microsoft.Extensions.DependencyInjection;
using System;

namespace Component.Wellbeing.Data.Forms
{
    public static class Startup
    {
        public static void ConfigureServices (IServiceCollection services)
        {
            // As singletons, each page is created once and the same instance is reused on every
            // navigation to its path.
            services.AddSingleton<RawDataPage> ();
            services.AddSingleton<FitbitPackagePage> ();
            services.AddSingleton<SyncReminderDebugPage> ();
            services.AddSingleton<LongTermActivityDebugPage> ();
            services.AddSingleton<DeviceReadoutDebugPage> ();

            Data.Processing.Startup.ConfigureServices (services);
            DeviceReadout.Startup.ConfigureServices (services);
        }

        public static void Configure(IServiceProvider serviceProvider)
        {
            DeviceReadout.Startup.Configure (serviceProvider);
            Data.Processing.Startup.Configure (serviceProvider);

            // GetService returns null when no IViewRepository is registered, so the Register calls
            // below would then throw a NullReferenceException.
            var viewRepository = serviceProvider.GetService<IViewRepository> ();

            viewRepository.Register<RawDataPage> (NavigationPaths.RawDataPage);
            viewRepository.Register<FitbitPackagePage> (NavigationPaths.FitbitPackagePage);
            viewRepository.Register<SyncReminderDebugPage> (NavigationPaths.SyncReminderDebugPage);
            viewRepository.Register<LongTermActivityDebugPage> (NavigationPaths.LongTermActivityDebugPage);
            viewRepository.Register<DeviceReadoutDebugPage> (NavigationPaths.DeviceReadoutDebugPage);
        }
    }
}
