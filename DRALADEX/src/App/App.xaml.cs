using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Component.ADB2CAuthorization.Forms;
using Component.ADB2CAuthorization.Forms.Services;
using Component.ADB2CAuthorization.Model;
using Component.ADB2CAuthorization.Service;
using Component.Branding;
using Component.Branding.Services;
using Component.Contracts;
using Component.Contracts.Models;
using Component.Core.Forms.Services;
using Component.Core.Navigation;
using Component.Core.Services;
using Component.Wellbeing.Abstractions.Interfaces;
using DRALADEX.DebugPages.Contracts;
using DRALADEX.DebugPages.Models;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant;
using RENBEVIA.Foundation.Locator.Basic;
using RENBEVIA.Foundation.Logger;
using RENBEVIA.Foundation.TaskExtension;
using SELLATIX.Apps.Component.PairingIdSync.Services;
using SELLATIX.Apps.Component.RemoteControl.Constants;
using SELLATIX.Apps.Component.RemoteControl.Contracts;
using SELLATIX.Apps.Component.RemoteControl.Forms.Views;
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
            Localization.Startup.ConfigureServices(services);
            DRALADEX.Branding.Startup.ConfigureServices(services);
            Component.Onboarding.Forms.Startup.ConfigureServices(services);
            Component.ADB2CAuthorization.Forms.Startup.ConfigureServices(services);
            SELLATIX.Apps.Component.PairingIdSync.Startup.ConfigureServices(services);
            Component.Wellbeing.Forms.Startup.ConfigureServices(services);
            Component.HearingAsAService.Forms.Startup.ConfigureServices(services);
            Component.DigitalAssistant.Forms.Startup.ConfigureServices(services);
            Core.DebugPages.Startup.ConfigureServices(services);
            DigitalAssistantBase.Init(new BasicServiceCollection(services));
            SELLATIX.Apps.Component.RemoteControl.Forms.Startup.ConfigureServices(services);
            // The remote control registers a popup navigation of its own; the app's one popup
            // stack wins.
            services.AddSingleton<IPopupNavigationService, PopupNavigationService>();
            services.AddSingleton<ProgramClientHelper>();
            services.AddSingleton<IProgramClientHelper>(provider => provider.GetRequiredService<ProgramClientHelper>());
            services.AddSingleton<IRemoteControlClientHelper, RemoteControlClientHelper>();
            services.AddTransient<HomePage>();
            services.AddTransient(provider => new HearingSetupPage(provider.GetRequiredService<IFirstFitService>(), provider.GetRequiredService<ILocalizationService>(), OnSetupComplete));
            services.AddTransient(provider => new AccountPage(provider.GetRequiredService<IAccountManagementService>(), provider.GetRequiredService<ILocalizationService>(), OnAccountManaged));
            // The platform's services come last, so they stand in for the parts' own where both
            // register one (network state, sign-in).
            platform(services);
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
            services.AddSingleton<Component.Contracts.IAlertService, Component.Core.Forms.Services.AlertService>();
            services.AddSingleton<IAuthenticationService, AuthenticationService>();
            services.AddSingleton<IBrandingService, BrandingService>();
            services.AddSingleton<IApplicationFeatureService, ApplicationFeatureService>();
            services.AddSingleton<IColorRepository, ColorRepository>();
            services.AddSingleton<Component.ADB2CAuthorization.IActiveBrandIdentifierProvider, Component.ADB2CAuthorization.ActiveBrandIdentifierProvider>();
            services.AddSingleton(Resources);
        }

        private async Task Configure()
        {
            // The texts follow the active brand, so its name is stored before anything reads a text.
            var brand = await Services.GetRequiredService<IActiveBrandProvider>().GetActiveBrand();
            await Services.GetRequiredService<IConfigurationService>().SetConfiguration(Localization.ConfigurationKeys.LocalizationBrand, brand?.GetType().Name);
            SELLATIX.Apps.Component.PairingIdSync.Startup.Configure(Services);
            Component.Onboarding.Forms.Startup.Configure(Services);
            Component.ADB2CAuthorization.Forms.Startup.Configure(Services);
            await Component.ADB2CAuthorization.Forms.Startup.RegisterOnboardingAsync(Services.GetRequiredService<IOnboardingService>(), Services.GetRequiredService<Component.ADB2CAuthorization.IActiveBrandIdentifierProvider>());
            // A sign-in from the onboarding's own sign-in step completes the onboarding; the app
            // goes on as after a sign-in from the introduction page.
            Services.GetRequiredService<IConfigurationService>().ConfigurationChanged += (_, change) =>
            {
                if (change.TryGetValue(Component.ADB2CAuthorization.ConfigurationKeys.OnboardingCompleted, out var completed) && completed)
                {
                    SetUpHearingAids().AsFireAndForget();
                }
            };
            Component.HearingAsAService.Forms.Startup.Configure(Services);
            Component.DigitalAssistant.Forms.Startup.Configure(Services);
            Core.DebugPages.Startup.Configure(Services);
            Component.Wellbeing.Forms.Startup.Configure(Services);
            Services.GetRequiredService<IDebugViewItemService>().RegisterDebugViewItem(DebugViewItem.From("HaaS", () => Services.GetRequiredService<INavigationService>().NavigateAsync("/HearingAsAService/HearingAsAServiceInfoPage")));
            SELLATIX.Apps.Component.RemoteControl.Forms.Startup.Configure(Services);
            Services.GetRequiredService<IViewRepository>().Register<HomeView>(RemoteControlClientHelper.HomeViewPath);
            // The app offers every mode of the remote control; the hearing aids tell which they
            // support. The helper follows the connection from the start.
            var configurationService = Services.GetRequiredService<IConfigurationService>();
            foreach (var featureFlag in new[] { RcConfigurationKeys.IsMaskModeFeatureAvailable, RcConfigurationKeys.IsBabyBoomerFeatureAvailable, RcConfigurationKeys.IsAmbientModeFeatureAvailable, RcConfigurationKeys.IsMyModeFeatureAvailable, RcConfigurationKeys.IsCrosBicrosFeatureAvailable })
            {
                await configurationService.SetConfiguration(featureFlag, true);
            }
            Services.GetRequiredService<IRemoteControlClientHelper>();
            Services.GetRequiredService<IViewRepository>().Register<HomePage>(HomePage.Path);
            Services.GetRequiredService<IViewRepository>().Register<AccountPage>(AccountPage.Path);
            Services.GetRequiredService<IViewRepository>().Register<HearingSetupPage>(HearingSetupPage.Path);
        }

        protected override async void OnStart()
        {
            await ShowStartPage();
            var onboardingService = Services.GetRequiredService<IOnboardingService>();
            // Wellbeing starts its screens in the background once the hearing aids qualified; its
            // onboarding page joins once they are there.
            if (await Services.GetRequiredService<IWellbeingComponentStateHandler>().IsActive() && await WhenRegistered(Component.Wellbeing.Contracts.NavigationPaths.Onboarding))
            {
                await Component.Wellbeing.Forms.Startup.RegisterWellbeingOnboarding(onboardingService);
            }
            await onboardingService.Show();
        }

        /// <summary>
        /// Whether the view at <paramref name="path"/> is registered within a few seconds.
        /// </summary>
        private async Task<bool> WhenRegistered(string path)
        {
            for (var attempt = 0; attempt < 100; attempt++)
            {
                if (Services.GetRequiredService<IViewRepository>().IsRegistered(path))
                {
                    return true;
                }
                await Task.Delay(50);
            }
            return false;
        }

        /// <summary>
        /// The home screen once the user has signed in or chose to go on as a guest; until then
        /// the introduction page of the active brand, which shows the home screen when done. A
        /// stored account is checked silently first: an account deleted meanwhile signs out. A
        /// signed-in user's hearing aids are set up then (see <see cref="SetUpHearingAids"/>).
        /// </summary>
        private async Task ShowStartPage()
        {
            var userdataService = Services.GetRequiredService<IUserdataService>();
            var authorizationService = Services.GetRequiredService<IAuthorizationService>();
            var uiContextProvider = Services.GetRequiredService<IUIContextProvider>();
            if (!string.IsNullOrEmpty(await userdataService.GetAccountId()))
            {
                await authorizationService.GetAccessTokenSilently(uiContextProvider);
            }
            if (!string.IsNullOrEmpty(await userdataService.GetAccountId())
                || await Services.GetRequiredService<IConfigurationService>().GetConfiguration(Component.ADB2CAuthorization.ConfigurationKeys.WellbeingIntroductionComplete))
            {
                await SetUpHearingAids();
                return;
            }
            authorizationService.GetAccessToken(uiContextProvider, SetUpHearingAids).AsFireAndForget();
        }

        /// <summary>
        /// The home screen, with the remote control started on its default tab.
        /// </summary>
        private async Task ShowHomePage()
        {
            await Services.GetRequiredService<INavigationService>().SetRootView(HomePage.Path, new NavigationParameters(), false);
            await Services.GetRequiredService<IRemoteControlService>().Initialize();
            Services.GetRequiredService<IRemoteControlClientHelper>().RefreshComponent(true);
        }

        /// <summary>
        /// Shows the home screen. The hearing aids' setup needs the sign-in token, so for a
        /// signed-in user the pairing id then goes to the backend and the first fit runs over the
        /// home screen unless it was completed before; it ends on the home screen.
        /// </summary>
        private async Task SetUpHearingAids()
        {
            await ShowHomePage();
            if (!string.IsNullOrEmpty(await Services.GetRequiredService<IUserdataService>().GetAccountId()))
            {
                await Services.GetRequiredService<IPairingIdWebService>().SyncPairingIdAsync();
                await Services.GetRequiredService<IFirstFitService>().StartFitting(OnSetupComplete, () => OnSetupComplete(false));
            }
        }

        /// <summary>
        /// The end of a setup task: after a fitting, the prompt to restart renamed hearing aids;
        /// then the home screen.
        /// </summary>
        private void OnSetupComplete(bool fitted) => ReturnHome(fitted).AsFireAndForget();

        private async Task ReturnHome(bool fitted)
        {
            if (fitted)
            {
                await Services.GetRequiredService<IFirstFitService>().ShowRestartHiPromptAsync();
            }
            await ShowHomePage();
        }

        /// <summary>
        /// After a logout or an account deletion the introduction page comes back.
        /// </summary>
        private void OnAccountManaged(ManageAccountResult result)
        {
            if (result.IsSuccessful)
            {
                Services.GetRequiredService<IRemoteControlService>().Clear().AsFireAndForget();
                ShowStartPage().AsFireAndForget();
            }
        }

        protected override void OnSleep() => _applicationLifecycle.Raise(LifecycleState.AppBackground);

        protected override void OnResume() => _applicationLifecycle.Raise(LifecycleState.AppForeground);
    }
}
