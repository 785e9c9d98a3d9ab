/*
 * Wires the component into the host's dependency injection in two phases. ConfigureServices must
 * run while the service collection is being built. It registers the view models, services,
 * platform helpers and web view navigation strategies as transient, so each resolve yields a new
 * instance. Configure, also reached through the UsePairingIdSyncComponent extension, runs once the
 * provider exists. It keeps the provider in a static property, stores the active brand in the
 * static BrandIdentifier, and maps view paths to view types. View models read BrandIdentifier
 * directly, so Configure has to finish before they make brand decisions.
 */
using Component.Branding;
using Component.Contracts;
using Component.Contracts.Models;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using SELLATIX.Apps.Component.PairingIdSync.Model;
using SELLATIX.Apps.Component.PairingIdSync.Services;
using SELLATIX.Apps.Component.PairingIdSync.Services.WebViewNavigation;
using SELLATIX.Apps.Component.PairingIdSync.View;
using SELLATIX.Apps.Component.PairingIdSync.ViewModel;
using Xamarin.Essentials.Implementation;
using Xamarin.Essentials.Interfaces;
using BrandDisplayId = SELLATIX.Apps.Component.PairingIdSync.Model.BrandDisplayId;

namespace SELLATIX.Apps.Component.PairingIdSync
{
    /// <summary>
    /// Startup
    /// </summary>
    public static class Startup
    {
        /// <summary>
        /// ServiceProvider
        /// </summary>
        public static IServiceProvider ServiceProvider { get; set; }

        /// <summary>
        /// BrandIdentifier
        /// </summary>
        public static BrandDisplayId BrandIdentifier { get; set; }

        /// <summary>
        /// ConfigureServices
        /// </summary>
        /// <param name="services"></param>
        public static void ConfigureServices(IServiceCollection services)
        {
            services.AddTransient<DialogAndPopUpPageViewModel>();
            services.AddTransient<RestartHiInformationViewModel>();
            services.AddTransient<EasyFitIntroductionPageViewModel>();
            services.AddTransient<HiSetupViewModel>();
            // Because it is transient, each resolve creates a new HttpClient rather than sharing
            // one.
            services.AddTransient<HttpClient>();
            services.AddTransient<IHttpClient, HttpClientDecorator>();
            services.AddTransient<IErrorDialogService, ErrorDialogService>();
            services.AddTransient<IFirstFitService, FirstFitService>();
            services.AddTransient<IActivityLoaderDialogService, ActivityLoaderDialogService>();
            services.AddTransient<IPairingIdWebService, PairingIdWebService>();
            services.AddTransient<IApiService, ApiService>();
            services.AddTransient<IUrlService, UrlService>();
            services.AddTransient<IEmail, EmailImplementation>();
            services.AddTransient<IBrowser, BrowserImplementation>();
            services.AddTransient<IPhoneDialer, PhoneDialerImplementation>();
            // The five strategies are registered by concrete type, not behind an interface, so
            // they can only be resolved by their class names.
            services.AddTransient<WebViewDefaultNavigationStrategy>();
            services.AddTransient<WebViewBrowserNavigationStrategy>();
            services.AddTransient<WebViewExitUrlNavigationStrategy>();
            services.AddTransient<WebViewEmailNavigationStrategy>();
            services.AddTransient<WebViewPhoneNumberNavigationStrategy>();
            services.AddTransient<IWebViewNavigationService, WebViewNavigationService>();
        }

        /// <summary>
        /// Service provider instance.
        /// </summary>
        /// <param name="serviceProvider"></param>
        public static void Configure(IServiceProvider serviceProvider)
        {
            // The provider is stored before the other steps, so it is available through
            // Startup.ServiceProvider from this point on.
            ServiceProvider = serviceProvider;
            BrandIdentification(serviceProvider);
            RegisterViewPaths(serviceProvider);
        }

        private static void RegisterViewPaths(IServiceProvider serviceProvider)
        {
            // GetRequiredService throws if no IViewRepository is registered, so the host must
            // provide one before Configure runs.
            var viewRepository = serviceProvider.GetRequiredService<IViewRepository>();
            viewRepository.Register<EasyFitIntroductionPage>(Constants.EasyFitIntroductionViewPath);
            viewRepository.Register<HiSetupView>(Constants.HiSetUpViewPath);
            viewRepository.Register<DialogAndPopupView>(Config.DialogAndPopupViewPath);
            // RestartHiInformationViewPath also maps to DialogAndPopupView, so both paths open the
            // same view type.
            viewRepository.Register<DialogAndPopupView>(Config.RestartHiInformationViewPath);
            viewRepository.Register<ActivityLoaderView>(Config.ActivityLoaderViewPath);
        }

        /// <summary>
        /// BrandIdentification
        /// </summary>
        /// <param name="serviceProvider"></param>
        public static void BrandIdentification(IServiceProvider serviceProvider)
        {
            var brandProvider = serviceProvider.GetService<IActiveBrandProvider>();
            // Task.Run moves the lookup to the thread pool, and Result blocks the caller until it
            // finishes; a failure in the lookup surfaces here as an AggregateException.
            var brand = Task.Run(() => brandProvider.GetActiveBrand()).Result;

            // When no active brand is returned, BrandIdentifier keeps its current value, which is
            // the enum's default if it was never set.
            if (brand != null)
            {
                // Orion's numeric value is matched against the brand's DisplayId. A match maps to
                // OrionPartner, which is the same value as Orion, and anything else maps to Orca.
                BrandIdentifier = Convert.ToInt32(BrandDisplayId.Orion) == brand.BrandInfo.DisplayId ? BrandDisplayId.OrionPartner : BrandDisplayId.Orca;
            }
        }

        /// <summary>
        /// Extension method to register the SELLATIX.Apps.Component.PairingIdSync component module with known services.
        /// </summary>
        /// <param name="serviceProvider">Service provider instance.</param>
        public static void UsePairingIdSyncComponent(this IServiceProvider serviceProvider)
        {
            // This only forwards to Configure, so the extension and a direct call do the same
            // work.
            Configure(serviceProvider);
        }
    }
}
