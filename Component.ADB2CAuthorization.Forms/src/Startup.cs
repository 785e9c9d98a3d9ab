/*
 * Wires the ADB2C forms component into dependency injection in two phases. ConfigureServices runs
 * on the service collection before the provider is built: it adds the base component's services
 * and then these pages, view models and services. Configure runs on the built provider: it runs
 * the base Configure, stores the provider in ServiceProvider, maps view paths for the active
 * brand, and registers the token and delete-account providers under "adb2c".
 * ImageConstants.BrandName resolves the brand through ServiceProvider, so image paths can only be
 * requested after Configure has run.
 */
using System;
using Component.ADB2CAuthorization.Forms.Services;
using Component.ADB2CAuthorization.Forms.View;
using Component.ADB2CAuthorization.Model;
using Component.ADB2CAuthorization.ViewModel;
using Component.Contracts;
using Microsoft.Extensions.DependencyInjection;
using Xamarin.Essentials;
using Xamarin.Essentials.Implementation;
using Xamarin.Essentials.Interfaces;


namespace Component.ADB2CAuthorization.Forms
{
    public static class Startup
    {
        public static IServiceProvider ServiceProvider { get; private set; }

        public static void ConfigureServices(IServiceCollection services)
        {
            // The base component's services are added first, and the forms-specific registrations
            // below are layered on top of them.
            Component.ADB2CAuthorization.Startup.ConfigureServices(services);

            // Pages and views are transient, so each resolution creates a new instance.
            services.AddTransient<DialogAndPopupPage>();
            services.AddTransient<IntroductionPage>();
            services.AddTransient<Forms.View.NorriVio.IntroductionPage>();
            services.AddTransient<Forms.View.Vibe.NoInternetPage>();
            services.AddTransient<ActivityIndicatorPopupView>();
            services.AddTransient<Forms.View.NorriVio.NoInternetPage>();
            services.AddTransient<NoInternetViewModel>();
            services.AddTransient<View.NorriVio.IntroductionView>();
            services.AddTransient<View.LogoutPage>();
            services.AddTransient<View.LogOutPopUpPage>();
            services.AddTransient<AccountManagementPage>();
            services.AddTransient<Forms.View.Adb2CIntroductionPage>();
            services.AddTransient<View.NorriVio.OnboardingIntroductionView>();

            services.AddTransient<Component.ADB2CAuthorization.Forms.Services.IAuthorizationService, AuthorizationService>();
            services.AddTransient<Service.INetworkService, NetworkService>();
            services.AddTransient<Service.IAlertService, Services.AlertService>();
            services.AddTransient<Service.IOnboardingAuthorizationService, OnboardingAuthorizationService>();
            services.AddTransient<IDeviceDisplay, DeviceDisplayImplementation>();
            // Registered as its concrete type rather than an interface, with a single instance for
            // the provider's lifetime.
            services.AddSingleton<Adb2CAuthenticationTokenProvider>();
            services.AddTransient<Service.IResourcePathService, ResourcePathService>();
        }

        public static void Configure(IServiceProvider serviceProvider)
        {
            Component.ADB2CAuthorization.Startup.Configure(serviceProvider); 
            // ServiceProvider stays null until this point, so anything that reads it earlier, such
            // as ImageConstants.BrandName, cannot resolve services.
            ServiceProvider = serviceProvider;

            RegisterViewPaths(serviceProvider);
            RegisterProviders(serviceProvider);
        }

        private static void RegisterViewPaths(IServiceProvider serviceProvider)
        {
            var viewRepository = serviceProvider.GetService<IViewRepository>();

            viewRepository.Register<DialogAndPopupPage>("Component.ADB2CAuthorization/view/dialogue");
            viewRepository.Register<LogOutPopUpPage>("Component.ADB2CAuthorization/view/logoutpopuppage");
            viewRepository.Register<ActivityIndicatorPopupView>("Component.ADB2CAuthorization/view/ActivityIndicatorPopupViewPath");
            viewRepository.Register<AccountManagementPage>("Component.ADB2CAuthorization/view/AccountManagementPage");

            var brandIdentifierProvider = serviceProvider.GetService<IActiveBrandIdentifierProvider>();
            // The brand is read once here and decides which set of view classes is bound to the
            // shared introduction and no-internet paths.
            BrandIdentifier brand = brandIdentifierProvider.GetActiveBrand();

            // Only one brand's views are registered per run; any brand other than Vibe and
            // NorriVio gets only the generic introduction page and no no-internet page.
            switch (brand)
            {
                case BrandIdentifier.Vibe:
                    RegisterVibeViews(viewRepository);
                    break;
                case BrandIdentifier.NorriVio:
                    RegisterNorriVioViews(viewRepository);
                    break;
                default:
                    // This fallback page uses the same IntroductionPageViewPath as the
                    // brand-specific introductions, so navigation to that path still has a page
                    // for any brand.
                    viewRepository.Register<Adb2CIntroductionPage>(Constants.IntroductionPageViewPath);
                    break;
            }            
        }

        private static void RegisterNorriVioViews(IViewRepository viewRepository)
        {
            viewRepository.Register<View.NorriVio.IntroductionPage>(Constants.IntroductionPageViewPath);
            viewRepository.Register<View.NorriVio.NoInternetPage>(Constants.NoInternetPageViewPath);
            // This path is the one RegisterOnboardingAsync hands to the onboarding service.
            viewRepository.Register<View.NorriVio.OnboardingIntroductionView>(Constants.NorriVioIntroductionViewPath);
            // The logout view path is registered only for NorriVio.
            viewRepository.Register<View.LogoutPage>("Component.ADB2CAuthorization/view/logout");
        }

        private static void RegisterVibeViews(IViewRepository viewRepository)
        {
            viewRepository.Register<IntroductionPage>(Constants.IntroductionPageViewPath);
            viewRepository.Register<View.Vibe.NoInternetPage>(Constants.NoInternetPageViewPath);
        }

        private static void RegisterProviders(IServiceProvider serviceProvider)
        {
            var authenicationService = serviceProvider.GetRequiredService<global::Component.Contracts.IAuthenticationService>();
            // The token and delete-account providers share the key "adb2c" and are registered by
            // type, not by instance.
            authenicationService.RegisterTokenProvider<Adb2CAuthenticationTokenProvider>("adb2c");
            authenicationService.RegisterDeleteAccountProvider<Providers.Adb2CDeleteAccountProvider>("adb2c");
        }

        /// <summary>
        /// This overload on IServiceCollection runs only the pre-build phase. It needs to be paired
        /// with the IServiceProvider overload below, called on the built provider.
        /// </summary>
        public static void UseAdb2CComponent(this IServiceCollection serviceCollection)
        {
            ConfigureServices(serviceCollection);
        }

        public static void UseAdb2CComponent(this IServiceProvider serviceProvider)
        {
            Configure(serviceProvider);
        }

        /// <summary>
        /// Only NorriVio gets an onboarding page; for every other brand this does nothing. The view
        /// path used here is registered by RegisterNorriVioViews.
        /// </summary>
        public static async System.Threading.Tasks.Task RegisterOnboardingAsync(IOnboardingService onboardingService, IActiveBrandIdentifierProvider activeBrandIdentifierProvider)
        {
            BrandIdentifier activeBrand = activeBrandIdentifierProvider.GetActiveBrand();
            if (activeBrand == BrandIdentifier.NorriVio)
            {
                // The pages are registered under the key "ZAdb2c" as a one-element array
                // containing the NorriVio introduction view path.
                await onboardingService.RegisterOnboardingPages("ZAdb2c", new string[] { Constants.NorriVioIntroductionViewPath });
            }
        }
    }
}
