/*
 * Wires the Forms layer of the ADB2C component into dependency injection, the view repository and
 * the authentication service. ConfigureServices runs the core component's registrations first and
 * then adds pages, view models and services. Configure must then be called with the built
 * provider: it runs the core Configure, stores the provider for ImageConstants, registers view
 * paths and registers the "adb2c" providers. The active brand decides which pages back the shared
 * introduction and no-internet paths. RegisterOnboardingAsync adds an onboarding step for NorriVio
 * only.
 */
using SELLATIX.Apps.Component.ADB2CAuthorization;
using SELLATIX.Apps.Component.ADB2CAuthorization.Forms.Services;
using SELLATIX.Apps.Component.ADB2CAuthorization.Forms.View;
using SELLATIX.Apps.Component.ADB2CAuthorization.Model;
using SELLATIX.Apps.Component.ADB2CAuthorization.Service;
using SELLATIX.Apps.Component.ADB2CAuthorization.ViewModel;
using Component.Contracts;
using Xamarin.Essentials.Implementation;
using Xamarin.Essentials.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Threading.Tasks;
using Component.Contracts.Models;

namespace SELLATIX.Apps.Component.ADB2CAuthorization.Forms
{
    public static class Startup
    {
        /// <summary>
        /// Null until Configure runs; ImageConstants reads it to resolve the active brand.
        /// </summary>
        public static IServiceProvider ServiceProvider { get; private set; }

        public static void ConfigureServices(IServiceCollection services)
        {
            ADB2CAuthorization.Startup.ConfigureServices(services);

            // Pages, views and view models are transient, so each resolution creates a new
            // instance.
            services.AddTransient<DialogAndPopupPage>();
            services.AddTransient<IntroductionPage>();
            services.AddTransient<View.NorriVio.IntroductionPage>();
            services.AddTransient<View.Vibe.NoInternetPage>();
            services.AddTransient<ActivityIndicatorPopupView>();
            services.AddTransient<View.NorriVio.NoInternetPage>();
            services.AddTransient<NoInternetViewModel>();
            services.AddTransient<View.NorriVio.IntroductionView>();
            services.AddTransient<LogoutPage>();
            services.AddTransient<LogOutPopUpPage>();
            services.AddTransient<AccountManagementPage>();
            services.AddTransient<Adb2CIntroductionPage>();
            services.AddTransient<View.NorriVio.OnboardingIntroductionView>();
            services.AddTransient<IAuthorizationService, AuthorizationService>();
            services.AddTransient<INetworkService, NetworkService>();
            services.AddTransient<IAlertService, AlertService>();
            services.AddTransient<IOnboardingAuthorizationService, OnboardingAuthorizationService>();
            // Maps the Xamarin.Essentials display interface to its default implementation so it
            // can be injected.
            services.AddTransient<IDeviceDisplay, DeviceDisplayImplementation>();
            // A singleton, so the transient authorization service it receives is created once and
            // kept for the life of this provider.
            services.AddSingleton<Adb2CAuthenticationTokenProvider>();
            services.AddTransient<IResourcePathService, ResourcePathService>();
        }

        public static void Configure(IServiceProvider serviceProvider)
        {
            // Core component configuration runs before anything in this layer is registered.
            ADB2CAuthorization.Startup.Configure(serviceProvider);
            // Stored before the registrations below, so ImageConstants can resolve the brand from
            // this point on.
            ServiceProvider = serviceProvider;
            RegisterViewPaths(serviceProvider);
            RegisterProviders(serviceProvider);
        }

        private static void RegisterViewPaths(IServiceProvider serviceProvider)
        {
            // GetService returns null when no view repository is registered, and the Register
            // calls below would then throw.
            var viewRepository = serviceProvider.GetService<IViewRepository>();
            // These four paths are registered whatever the active brand is.
            viewRepository.Register<DialogAndPopupPage>("SELLATIX.Apps.Component.ADB2CAuthorization/view/dialogue");
            viewRepository.Register<View.LogOutPopUpPage>("SELLATIX.Apps.Component.ADB2CAuthorization/view/logoutpopuppage");
            viewRepository.Register<ActivityIndicatorPopupView>("SELLATIX.Apps.Component.ADB2CAuthorization/view/ActivityIndicatorPopupViewPath");
            viewRepository.Register<AccountManagementPage>("SELLATIX.Apps.Component.ADB2CAuthorization/view/AccountManagementPage");

            var activeBrandIdentifierProvider = serviceProvider.GetService<IActiveBrandIdentifierProvider>();

            BrandIdentifier activeBrand = activeBrandIdentifierProvider.GetActiveBrand();

            // Vibe and NorriVio each map the shared introduction and no-internet paths to their
            // own page types.
            if (activeBrand == BrandIdentifier.Vibe)
            {
                RegisterVibeViews(viewRepository);
            }
            else if (activeBrand == BrandIdentifier.NorriVio)
            {
                RegisterNorriVioViews(viewRepository);
            }
            else
            {
                // Brands other than Vibe and NorriVio get only the generic introduction page. No
                // no-internet or logout page is registered for them here.
                viewRepository.Register<View.Adb2CIntroductionPage>(Constants.IntroductionPageViewPath);
            }
        }

        private static void RegisterNorriVioViews(IViewRepository viewRepository)
        {
            viewRepository.Register<View.NorriVio.IntroductionPage>(Constants.IntroductionPageViewPath);
            viewRepository.Register<View.NorriVio.NoInternetPage>(Constants.NoInternetPageViewPath);
            // This path must match the one passed to RegisterOnboardingPages, or the NorriVio
            // onboarding step has no view.
            viewRepository.Register<View.NorriVio.OnboardingIntroductionView>(Constants.NorriVioIntroductionViewPath);
            // The logout page is registered only for NorriVio.
            viewRepository.Register<LogoutPage>("SELLATIX.Apps.Component.ADB2CAuthorization/view/logout");
        }

        private static void RegisterVibeViews(IViewRepository viewRepository)
        {
            // Vibe registers no logout page and no onboarding view.
            viewRepository.Register<IntroductionPage>(Constants.IntroductionPageViewPath);
            viewRepository.Register<View.Vibe.NoInternetPage>(Constants.NoInternetPageViewPath);
        }

        private static void RegisterProviders(IServiceProvider serviceProvider)
        {
            // GetRequiredService throws if no authentication service is registered, unlike the
            // GetService calls above.
            var authenticationService = serviceProvider.GetRequiredService<IAuthenticationService>();
            // The token provider and the delete-account provider are both registered under the
            // same key, "adb2c".
            authenticationService.RegisterTokenProvider<Adb2CAuthenticationTokenProvider>("adb2c");
            authenticationService.RegisterDeleteAccountProvider<ADB2CAuthorization.Providers.Adb2CDeleteAccountProvider>("adb2c");
        }

        public static void UseAdb2CComponent(this IServiceCollection serviceCollection)
        {
            // Extension form of ConfigureServices for the service-collection step.
            ConfigureServices(serviceCollection);
        }

        public static void UseAdb2CComponent(this IServiceProvider serviceProvider)
        {
            // Extension form of Configure; call it after the provider is built from the collection
            // above.
            Configure(serviceProvider);
        }

        /// <summary>
        /// To avoid breaking clients and not forcing them to add adb2c component onboarding pages 
        /// </summary>
        public static async Task RegisterOnboardingAsync(IOnboardingService onboardingService, IActiveBrandIdentifierProvider activeBrandIdentifierProvider)
        {
            var activeBrand = activeBrandIdentifierProvider.GetActiveBrand();

            // For brands other than NorriVio this method registers nothing.
            if (activeBrand == BrandIdentifier.NorriVio)
            {
                // Registers a single onboarding step named "ZAdb2c" whose only view is the
                // NorriVio introduction view.
                await onboardingService.RegisterOnboardingPages(
                 "ZAdb2c",
                 new[] { Constants.NorriVioIntroductionViewPath }
                 );
            }
        }
    }
}
