/*
 * Registers the component's view models and services with the dependency-injection container and
 * keeps the built provider for static access. ConfigureServices must run on the service collection
 * before the provider is built. Configure then takes the finished provider, stores it in
 * ServiceProvider and resolves the sync reminder service once. A singleton registration yields one
 * shared instance whose state persists across every consumer, while a transient one gives each
 * consumer a fresh instance.
 */
using System;
using Component.Wellbeing.NormeVan.Interfaces;
using Component.Wellbeing.NormeVan.Services;
using Component.Wellbeing.NormeVan.ViewModel;
using Component.Wellbeing.NormeVan.ViewModel.ActivityDisplay;
using Component.Wellbeing.NormeVan.ViewModel.HearingActivity;
using Component.Wellbeing.NormeVan.ViewModel.Menu;
using Component.Wellbeing.NormeVan.ViewModel.Onboarding;
using Component.Wellbeing.NormeVan.ViewModel.PhysicalActivity;
using Component.Wellbeing.NormeVan.ViewModel.Settings;
using Component.Wellbeing.NormeVan.ViewModel.SocialActivity;
using Component.Wellbeing.NormeVan.ViewModel.StepCounter;
using Microsoft.Extensions.DependencyInjection;

namespace Component.Wellbeing.NormeVan
{
    public static class Startup
    {
        /// <summary>
        /// Stays null until Configure is called, so code that reads it earlier gets no provider.
        /// </summary>
        public static IServiceProvider ServiceProvider { get; set; }

        public static void ConfigureServices(IServiceCollection services)
        {
            // Dashboard, menu and tile view models are singletons, so every screen that resolves
            // one shares the same instance and its state.
            services.AddSingleton<PhysicalActivityDashboardViewModel>();
            services.AddSingleton<SocialActivityDashboardViewModel>();
            services.AddSingleton<HearingActivityDashboardViewModel>();
            services.AddSingleton<StepCounterDashboardViewModel>();
            services.AddSingleton<MainMenuViewModel>();
            services.AddSingleton<ProgressBarViewModel>();

            services.AddSingleton<PhysicalActivityTileContentViewModel>();
            services.AddSingleton<PhysicalActivityDetailsTileContentViewModel>();
            services.AddSingleton<HearingActivityTileContentViewModel>();
            services.AddSingleton<SocialActivityTileContentViewModel>();

            services.AddSingleton<MovementMenuTileViewModel>();
            services.AddSingleton<SocialMenuTileViewModel>();
            services.AddSingleton<StepCounterMenuTileViewModel>();
            services.AddSingleton<HearingActivityMenuTileViewModel>();

            services.AddSingleton<StepCounterTileContentViewModel>();
            services.AddSingleton<DistanceAndCaloriesTileViewModel>();
            services.AddSingleton<PhysicalActivityHistoryContentViewModel>();

            services.AddSingleton<SocialActivityHistoryContentViewModel>();
            services.AddSingleton<HearingActivityHistoryContentViewModel>();
            services.AddSingleton<StepCounterHistoryContentViewModel>();

            // Transient registrations, such as the settings and popup view models, are rebuilt on
            // each resolution, so one consumer's instance carries no state into the next.
            services.AddTransient<WellbeingOnboardingViewModel>();
            services.AddTransient<InfoPopupViewModel>();
            services.AddSingleton<DataUpdatePopupViewModel>();
            services.AddTransient<InfoBannerViewModel>();
            services.AddTransient<TileViewModel>();
            services.AddTransient<HistoryViewModel>();
            services.AddTransient<ActivityTargetSettingsViewModel>();
            services.AddTransient<StepTargetSettingViewModel>();
            services.AddTransient<ActivityTargetSettingsPopupViewModel>();
            services.AddTransient<StepTargetSettingsPopupViewModel>();
            services.AddSingleton<DebugMenuViewModel>();
            services.AddTransient<GuestModePopupViewModel>();
            services.AddTransient<CalorieCalculationSettingsViewModel>();
            services.AddTransient<TimeSpanDailyProgressViewModel>();
            services.AddTransient<IntDailyProgressViewModel>();
            // Because these display models are transient, each constructor parameter of their type
            // gets its own instance; ActivityTargetSettingsViewModel relies on this to get
            // separate current and target displays of the same type.
            services.AddTransient<PhysicalActivitySumDisplayViewModel>();
            services.AddTransient<HearingActivitySumDisplayViewModel>();
            services.AddTransient<StepsActivityDisplayViewModel>();
            services.AddSingleton<BannerAreaViewModel>();
            // Interface registrations let consumers depend on the interface while the container
            // supplies one shared concrete instance.
            services.AddSingleton<IHumanizer, Humanizer>();

            services.AddSingleton<IGuestModeService, GuestModeService>();
            services.AddSingleton<ISyncReminderService, SyncReminderService>();
            services.AddSingleton<IDataUpdatingInformationService, DataUpdatingInformationService>();
            services.AddSingleton<IMigrateTargetGoalSettings, MigrateTargetGoalSettings>();
            services.AddSingleton<IFallbackFontProvider, FallbackFontProvider>();

            services.AddSingleton<IWellbeingFeatureRequirementsService, WellbeingFeatureRequirementsService>();

            services.AddTransient<HeightSettingsViewModel>();
            services.AddTransient<WeightSettingsViewModel>();
        }

        public static void Configure(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
            // The returned instance is discarded; resolving it here only makes the container
            // construct and cache the singleton at configuration time instead of on first use.
            serviceProvider.GetService<ISyncReminderService>();
        }
    }
}
