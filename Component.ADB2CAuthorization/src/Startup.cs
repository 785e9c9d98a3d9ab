/*
 * Registers this component's services and view models with the DI container and keeps the built
 * provider in a static property for classes that resolve services without constructor injection.
 * ConfigureServices must run while the collection is being built, and Configure after the provider
 * exists; code reading Startup.ServiceProvider gets null until then. Apart from two singletons,
 * every registration is transient, so each resolution gets a new instance.
 */
using System;
using Component.ADB2CAuthorization.BackendConfigs;
using Component.ADB2CAuthorization.Claims;
using Component.ADB2CAuthorization.Providers;
using Component.ADB2CAuthorization.Service;
using Component.ADB2CAuthorization.ViewModel;
using Component.ADB2CAuthorization.ViewModel.NorriVio;
using Microsoft.Extensions.DependencyInjection;

namespace Component.ADB2CAuthorization
{
    public static class Startup
    {
        public static IServiceProvider ServiceProvider { get; set; }

        public static void ConfigureServices(IServiceCollection services)
        {
            services.AddTransient<IDialogService, DialogService>();
            services.AddTransient<IUserdataService, UserDataService>();
            services.AddTransient<IBackendConfigurationService, BackendConfigurationService>();
            services.AddTransient<IActiveBackendConfigurationService, ActiveBackendConfigurationService>();

            services.AddTransient<IClaimKeysFactory, ClaimKeysFactory>();
            services.AddTransient<IClaimsService, ClaimsService>();

            //Popup and view model registraton
            services.AddTransient<DialogAndPopUpPageViewModel>();
            // Two IntroductionViewModel types from different namespaces are registered, so the
            // full names tell them apart.
            services.AddTransient<Component.ADB2CAuthorization.ViewModel.IntroductionViewModel>();
            services.AddTransient<Component.ADB2CAuthorization.ViewModel.NorriVio.IntroductionViewModel>();
            services.AddTransient<OnboardingIntroductionViewModel>();
            // AuthenticationService is registered twice: as a singleton for IAuthenticationService
            // and as a transient for ILogOutService, so logout resolves a separate instance from
            // the one used for sign-in.
            services.AddSingleton<IAuthenticationService, AuthenticationService>();
            services.AddTransient<ILogOutService, AuthenticationService>();
            services.AddTransient<LogoutViewModel>();
            services.AddSingleton<IActivityIndicatorService, ActivityIndicatorService>();
            services.AddTransient<IAccountDeletionService, AccountDeletionService>();
            services.AddTransient<IAccountDeletionDialogService, AccountDeletionDialogService>();
            services.AddTransient<IHttpClient, HttpClientDecorator>();
            services.AddTransient<IUrlService, UrlService>();
            services.AddTransient<IAccountManagementService, AccountManagementService>();
            services.AddTransient<AccountManagementViewModel>();
            services.AddTransient<Adb2CIntroductionPageViewModel>();

            services.AddTransient<Adb2CBackendConfigurations>();
            services.AddTransient<Adb2CDeleteAccountProvider>();
        }

        public static void Configure(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
        }
    }
}
