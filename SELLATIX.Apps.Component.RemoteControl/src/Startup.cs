/*
 * Registers the remote control component's services and view models with a dependency injection
 * container and keeps the built provider in a static property for later lookups. ConfigureServices
 * fills the collection, first core services and then view models. The host then builds a provider
 * and passes it to Configure. Until Configure runs, ServiceProvider stays null.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using SELLATIX.Apps.Component.RemoteControl.Contracts;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;
using SELLATIX.Apps.Component.RemoteControl.Handlers;
using SELLATIX.Apps.Component.RemoteControl.Helpers;
using SELLATIX.Apps.Component.RemoteControl.Services;
using SELLATIX.Apps.Component.RemoteControl.ViewModels;
using System;
using Xamarin.Essentials.Implementation;
using Xamarin.Essentials.Interfaces;

namespace SELLATIX.Apps.Component.RemoteControl
{
    public static class Startup
    {
        /// <summary>
        /// Set only through Configure; a later call replaces the stored provider.
        /// </summary>
        public static IServiceProvider ServiceProvider { get; private set; }

        public static void ConfigureServices(IServiceCollection services)
        {
            // Order does not affect resolution, since the container resolves dependencies only
            // when a service is requested.
            RegisterCoreServices(services);
            RegisterViewModels(services);
        }

        public static void Configure(IServiceProvider serviceProvider) => ServiceProvider = serviceProvider;

        private static void RegisterCoreServices(IServiceCollection services)
        {
            #region Transient Services

            // Transient registrations create a new instance on every resolution, so these types
            // hold no state shared between consumers.
            services.AddTransient<IPreferences, PreferencesImplementation>();
            services.AddTransient<IMainThread, MainThreadImplementation>();
            services.AddTransient<IRemoteControlService, RemoteControlService>();
            services.AddTransient<IFeatureServicesHandler, FeatureServicesHandler>();
            services.AddTransient<IVolumeViewModelHelper, VolumeViewModelHelper>();
            services.AddTransient<IDirectionalHearingImageFactory, DirectionalHearingImageFactory>();
            services.AddTransient<IInformationProvider, InformationProvider>();
            services.AddTransient<IModesBannerViewModelHelper, ModesBannerViewModelHelper>();
            services.AddTransient<IDirectionalHearingViewModelHelper, DirectionalHearingViewModelHelper>();

            #endregion

            #region Singleton Services 

            // Singletons give one instance per built provider, so every consumer resolved from
            // that provider shares its state, such as current volume or program.
            services.AddSingleton<ITinnitusVolumeService, TinnitusVolumeService>();
            services.AddSingleton<ISoundBalanceService, SoundBalanceService>();
            services.AddSingleton<ICrosVolumeService, CrosVolumeService>();
            services.AddSingleton<IVolumeService, VolumeService>();
            services.AddSingleton<INotifyVolumeChangedService, NotifyVolumeChangedService>();
            // Resolves through INotifyVolumeChangedService, so both interfaces return the same
            // singleton instance rather than two separate objects.
            services.AddSingleton<global::Component.Contracts.INotifyVolumeChanged>(sp => sp.GetService<INotifyVolumeChangedService>());
            services.AddSingleton<IIntelliZoomService, IntelliZoomService>();
            services.AddSingleton<IProgramService, ProgramService>();
            services.AddSingleton<IHearingSystemProvider, HearingSystemProvider>();
            services.AddSingleton<IMaskService, MaskService>();
            services.AddSingleton<ISideLookNarrowFocusService, SideLookNarrowFocusService>();
            services.AddSingleton<IBabyBoomerService, BabyBoomerService>();
            services.AddSingleton<IAmbientModeService, AmbientModeService>();
            // Unlike the other view model helpers registered above as transient, this helper is a
            // singleton and is shared by every resolved consumer.
            services.AddSingleton<IHomeViewModelHelper, HomeViewModelHelper>();
            services.AddSingleton<IMyModeService, MyModeService>();
            
            #endregion
        }

        private static void RegisterViewModels(IServiceCollection services)
        {
            // Each view model request yields a fresh instance, while its injected singleton
            // services carry state across screens.
            services.AddTransient<SoundBalanceViewModel>();
            services.AddTransient<ProgramListingViewModel>();
            services.AddTransient<VolumeViewModel>();
            services.AddTransient<TinnitusVolumeViewModel>();
            services.AddTransient<StreamingViewModel>();
            services.AddTransient<DirectionalHearingViewModel>();
            services.AddTransient<CrosBiCrosViewModel>();
            services.AddTransient<HomeViewModel>();
            services.AddTransient<ModesBannerViewModel>();
            services.AddTransient<MyModeListViewModel>();
        }
    }
}
