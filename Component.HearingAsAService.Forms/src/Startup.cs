/*
 * Layers Xamarin.Forms services and views on top of the shared HearingAsAService startup.
 * ConfigureServices runs first on the service collection; Configure runs once the provider is
 * built. Configure stores the provider, writes the basic-auth credentials, runs the shared
 * Configure, maps routes to views and loads resource dictionaries.
 */
using System;
using Component.Contracts;
using Component.HearingAsAService.Forms.Views;
using Component.HearingAsAService.Services;
using Microsoft.Extensions.DependencyInjection;
using Component.HearingAsAService.Forms.Services;
using Component.HearingAsAService.Forms.Resources;
using Component.HearingAsAService.Forms.Utils;
using Component.HearingAsAService.Utils;

namespace Component.HearingAsAService.Forms
{
    /// <summary>
    /// A bootstrapper for the Xamarin.Forms platform.
    /// Initializes, resolves and manages the dependencies required for decoupling.
    /// Configures a <see cref="IServiceProvider"/> object.
    /// </summary>
    public static class Startup
    {
        /// <summary>
        /// Null until Configure assigns it; SetBasicAuthConfigurations and the dictionary loading
        /// both read it.
        /// </summary>
        public static IServiceProvider ServiceProvider { get; private set;  }

        /// <summary>
        /// Configures the services.
        /// </summary>
        /// <param name="services">Services.</param>
        public static void ConfigureServices(IServiceCollection services)
        {
            // Shared registrations go in first, so for any service type registered twice,
            // GetService returns these later Forms registrations.
            HearingAsAService.Startup.ConfigureServices(services: services);

            // As singletons, each resolve of the view and the page returns the same instance.
            services.AddSingleton<LicenseInfoView>();
            services.AddSingleton<HearingAsAServiceInfoPage>();
            services.AddSingleton<IIconService, IconService>();
            services.AddSingleton<IConnectivityService, Services.ConnectivityService>();
        }

        /// <summary>
        /// Configure the specified serviceProvider.
        /// </summary>
        /// <param name="serviceProvider">Service provider.</param>
        public static void Configure(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
            // Must follow the assignment above, because it reads the static ServiceProvider.
            SetBasicAuthConfigurations();
            HearingAsAService.Startup.Configure(serviceProvider: serviceProvider);

            var viewProvider = serviceProvider.GetService<IViewRepository>();

            //Register pages and dialogs
            viewProvider.Register<LicenseInfoView>("/HearingAsAService/LicenseInfoView");
            // The route strings resolve to the singletons registered in ConfigureServices.
            viewProvider.Register<HearingAsAServiceInfoPage>("/HearingAsAService/HearingAsAServiceInfoPage");

            //Load component dictionaries
            DictionaryLoader.Init(ServiceProvider.GetRequiredService<Xamarin.Forms.ResourceDictionary>(), ServiceProvider.GetRequiredService<IDeviceInformationService>(), ServiceProvider.GetRequiredService<IColorRepository>());
        }

        static void SetBasicAuthConfigurations()
        {
            // GetService returns null when no secure configuration service is registered; the ?.
            // calls then skip the writes.
            var secureConfigurationService = ServiceProvider.GetService<ISecureConfigurationService>();
            secureConfigurationService?.SetConfiguration(ConfigurationConstant.RtAppBasicAuthUsername, AuthenticationConstants.BasicAuthUsername);
            secureConfigurationService?.SetConfiguration(ConfigurationConstant.RtAppBasicAuthPassword, AuthenticationConstants.BasicAuthPassword);
        }
    }
}
