using System;
using System.Threading.Tasks;
using Component.Branding;
using Component.Branding.Services;
using Component.Contracts;
using Component.Contracts.Models;
using Component.Core.Forms.Services;
using Component.Core.Navigation;
using Component.Core.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant;
using RENBEVIA.Foundation.Locator.Basic;
using RENBEVIA.Foundation.Logger;
using Xamarin.Forms;

namespace DRALADEX
{
    /// <summary>
    /// The app: builds one service collection from the core services, the platform's
    /// registrations and each part's Startup, configures the parts and shows the first page.
    /// </summary>
    public partial class App : Application
    {
        private readonly ApplicationLifecycle _applicationLifecycle = new ApplicationLifecycle();

        /// <param name="platform">Registers the phone's services, as the platform project does.</param>
        public App(Action<IServiceCollection> platform)
        {
            InitializeComponent();
            var services = new ServiceCollection();
            services.AddLogging(builder => builder.AddProvider(new LogLoggerProvider()));
            services.AddHttpClient();
            AddCoreServices(services);
            platform(services);
            Localization.Startup.ConfigureServices(services);
            DRALADEX.Branding.Startup.ConfigureServices(services);
            Component.Onboarding.Forms.Startup.ConfigureServices(services);
            Core.DebugPages.Startup.ConfigureServices(services);
            DigitalAssistantBase.Init(new BasicServiceCollection(services));
            services.AddTransient<HomePage>();
            Services = services.BuildServiceProvider();
            Configure().GetAwaiter().GetResult();
        }

        public IServiceProvider Services { get; }

        private void AddCoreServices(IServiceCollection services)
        {
            services.AddSingleton<IConfigurationService, ConfigurationService>();
            services.AddSingleton<ICultureInfoService, CultureInfoService>();
            services.AddSingleton<IUiThreadService, UiThreadService>();
            services.AddSingleton<IDateTimeProvider, DateTimeProvider>();
            services.AddSingleton<ITaskService, TaskService>();
            services.AddSingleton<ITimerFactory, TimerFactory>();
            services.AddSingleton<IApplicationLifecycle>(_applicationLifecycle);
            services.AddSingleton<IViewRepository, ViewRepository>();
            services.AddSingleton<INavigationService, NavigationService>();
            services.AddSingleton<IPopupNavigationService, PopupNavigationService>();
            services.AddSingleton<IAuthenticationService, AuthenticationService>();
            services.AddSingleton<IBrandingService, BrandingService>();
            services.AddSingleton<IApplicationFeatureService, ApplicationFeatureService>();
            services.AddSingleton<IColorRepository, ColorRepository>();
            services.AddSingleton(Resources);
        }

        private async Task Configure()
        {
            // The texts follow the active brand, so its name is stored before anything reads a text.
            var brand = await Services.GetRequiredService<IActiveBrandProvider>().GetActiveBrand();
            await Services.GetRequiredService<IConfigurationService>().SetConfiguration(Localization.ConfigurationKeys.LocalizationBrand, brand?.GetType().Name);
            Component.Onboarding.Forms.Startup.Configure(Services);
            Core.DebugPages.Startup.Configure(Services);
            Services.GetRequiredService<IViewRepository>().Register<HomePage>(HomePage.Path);
            await Services.GetRequiredService<INavigationService>().SetRootView(Core.DebugPages.Startup.DebugPagePath, new NavigationParameters(), false);
        }

        protected override async void OnStart()
        {
            await Services.GetRequiredService<IOnboardingService>().Show();
        }

        protected override void OnSleep() => _applicationLifecycle.Raise(LifecycleState.AppBackground);

        protected override void OnResume() => _applicationLifecycle.Raise(LifecycleState.AppForeground);
    }
}
