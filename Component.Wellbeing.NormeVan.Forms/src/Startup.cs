/*
 * Wires up the wellbeing forms layer on top of the base NormeVan layer, in two phases.
 * ConfigureServices runs first and registers views, popups, the theme manager and themable
 * resources in the container, after the base layer's registrations. Configure runs once the
 * provider is built. It stores the provider, lets the base layer configure, maps navigation paths
 * to view types, and queues theme resource loading on the main thread.
 */
using System;
using Component.Contracts;
using Component.Wellbeing.NormeVan.Forms.Resources;
using Component.Wellbeing.NormeVan.Forms.Resources.Themes;
using Component.Wellbeing.NormeVan.Forms.Resources.Themes.Flat;
using Component.Wellbeing.NormeVan.Forms.Views;
using Component.Wellbeing.NormeVan.Forms.Views.Activity;
using Component.Wellbeing.NormeVan.Forms.Views.HearingActivity;
using Component.Wellbeing.NormeVan.Forms.Views.Onboarding;
using Component.Wellbeing.NormeVan.Forms.Views.PhysicalActivity;
using Component.Wellbeing.NormeVan.Forms.Views.Settings;
using Component.Wellbeing.NormeVan.Forms.Views.SocialActivity;
using Component.Wellbeing.NormeVan.Forms.Views.StepCounter;
using Component.Wellbeing.Contracts;
using Microsoft.Extensions.DependencyInjection;
using Xamarin.Forms;

namespace Component.Wellbeing.NormeVan.Forms
{
    public static class Startup
    {
        /// <summary>
        /// Holds default! (null) until Configure assigns it, so anything reading it earlier gets
        /// null despite the non-nullable type.
        /// </summary>
        public static IServiceProvider ServiceProvider { get; set; } = default!;

        public static void ConfigureServices(IServiceCollection services)
        {
            // The base layer registers its services first, so this layer's registrations are added
            // after them.
            NormeVan.Startup.ConfigureServices(services);

            // Singleton views keep one instance and its state across every navigation to them; the
            // transient ones below are rebuilt on each resolve.
            services.AddSingleton<MainMenu>();
            services.AddSingleton<PhysicalActivityDashboard>();
            services.AddSingleton<SocialActivityDashboard>();
            services.AddSingleton<HearingActivityDashboard>();
            services.AddSingleton<StepCounterDashboard>();
            // TileView, HistoryView, ProgressBarView and the two target settings views are
            // resolvable from the container but get no navigation path in Configure.
            services.AddSingleton<TileView>();
            services.AddSingleton<HistoryView>();
            services.AddTransient<InfoPopup>();
            services.AddSingleton<DataUpdatePopup>();
            services.AddSingleton<ProgressBarView>();
            services.AddTransient<ActivityTargetSettingsView>();
            services.AddTransient<StepTargetSettingsView>();
            services.AddTransient<TargetSettingsPopup>();
            services.AddTransient<DebugMenuView>();
            services.AddTransient<GuestModePopup>();
            services.AddTransient<WellbeingOnboardingPage>();
            // A single ThemeManager instance is shared by the resource loader and every other
            // consumer of IThemeManager.
            services.AddSingleton<IThemeManager, ThemeManager>();
            services.AddSingleton<CalorieCalculationSettingsPage>();

            RegisterResourceDictionaries(services);
        }

        static void RegisterResourceDictionaries(IServiceCollection serviceCollection)
        {
            serviceCollection.AddSingleton<ThemableResources>();
        }

        public static void Configure(IServiceProvider serviceProvider)
        {
            // Assigned before anything else, because the Init lambda below reads this static
            // property rather than the parameter.
            ServiceProvider = serviceProvider;
            NormeVan.Startup.Configure(serviceProvider);

            // IViewRepository must come from the base registrations; GetService yields null when
            // it is absent.
            var viewRepository = serviceProvider.GetService<IViewRepository>();
            viewRepository.Register<MainMenu>(NavigationPaths.MainMenu);
            viewRepository.Register<PhysicalActivityDashboard>(NavigationPaths.PhysicalActivityDashboard);
            viewRepository.Register<SocialActivityDashboard>(NavigationPaths.SocialActivityDashboard);
            viewRepository.Register<HearingActivityDashboard>(NavigationPaths.HearingActivityDashboard);
            viewRepository.Register<StepCounterDashboard>(NavigationPaths.StepCounterDashboard);
            viewRepository.Register<InfoPopup>(NavigationPaths.InfoPopup);
            viewRepository.Register<DataUpdatePopup>(NavigationPaths.DataUpdatePopup);
            viewRepository.Register<TargetSettingsPopup>(NavigationPaths.TargetSettingsPopup);
            viewRepository.Register<DebugMenuView>(NavigationPaths.DebugMenuView);
            viewRepository.Register<GuestModePopup>(NavigationPaths.GuestModePopup);
            viewRepository.Register<WellbeingOnboardingPage>(NavigationPaths.Onboarding);
            viewRepository.Register<CalorieCalculationSettingsPage>(NavigationPaths.CalorieConfigurationSettingsPage);

            // Init is started on the main thread, which owns the app's resources, but not
            // awaited, so Configure returns before the theme resources finish loading, and any
            // failure inside it is not seen here.
            Device.BeginInvokeOnMainThread(() => WellbeingResourceDictionaryLoader.Init(ServiceProvider.GetRequiredService<ResourceDictionary>(),
                ServiceProvider.GetRequiredService<IDeviceInformationService>(),
                ServiceProvider.GetRequiredService<IColorRepository>(),
                ServiceProvider.GetRequiredService<IThemeManager>()).ConfigureAwait(false));
        }
    }
}
