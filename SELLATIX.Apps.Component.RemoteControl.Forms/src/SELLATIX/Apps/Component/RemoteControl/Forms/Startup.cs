/*
 * Wires the Forms layer of the remote-control component into dependency injection.
 * ConfigureServices first lets the core RemoteControl Startup register its services, then adds a
 * popup navigation service and the views, all as transients. Configure must run after the provider
 * is built: it keeps the provider, passes it to the core Startup, then maps each view type to a
 * path string in the view repository.
 */
using System;
using Component.Contracts;
using Component.Core.Forms.Services;
using Microsoft.Extensions.DependencyInjection;
using SELLATIX.Apps.Component.RemoteControl.Forms.Views;

namespace SELLATIX.Apps.Component.RemoteControl.Forms
{
    public static class Startup
    {
        /// <summary>
        /// Holds the provider passed to Configure and is null before that call.
        /// </summary>
        public static IServiceProvider ServiceProvider { get; set; }

        public static void ConfigureServices(IServiceCollection services)
        {
            RemoteControl.Startup.ConfigureServices(services);

            // Register services that the RemoteControlComponent needs
            services
                .AddTransient<IPopupNavigationService, PopupNavigationService>();

            // Register Views
            services
                .AddTransient<VolumeView>()
                .AddTransient<CrosBiCrosView>()
                .AddTransient<ProgramListingView>()
                .AddTransient<TinnitusVolumeView>()
                .AddTransient<SoundBalanceView>()
                .AddTransient<StreamingView>()
                .AddTransient<DirectionalHearingView>()
                .AddTransient<MyModeListView>();
        }

        public static void Configure(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
            RemoteControl.Startup.Configure(serviceProvider);
            // Runs last because it resolves IViewRepository from the provider that was just stored
            // and configured.
            RegisterViewPaths(serviceProvider);
        }

        private static void RegisterViewPaths(IServiceProvider serviceProvider)
        {
            // GetService returns null when IViewRepository is not registered, and the Register
            // calls below would then throw.
            var viewRepository = serviceProvider.GetService<IViewRepository>();
            viewRepository.Register<VolumeView>("VolumeView");
            // Resolves to "SELLATIX.Apps.Component.RemoteControl/view/programlistingview"; renaming
            // the class changes this path.
            viewRepository.Register<ProgramListingView>($"SELLATIX.Apps.Component.RemoteControl/view/{nameof(ProgramListingView).ToLower()}");
            viewRepository.Register<TinnitusVolumeView>("TinnitusVolumeView");
            // Registered under "SoundBalanceViewPath", not its class name, so lookups must use
            // that exact string.
            viewRepository.Register<SoundBalanceView>("SoundBalanceViewPath");
            viewRepository.Register<StreamingView>("StreamingView");
            viewRepository.Register<DirectionalHearingView>("DirectionalHearingView");
            viewRepository.Register<CrosBiCrosView>("CrosBiCrosView");
            viewRepository.Register<MyModeListView>("MyModeListView");
        }
    }
}
