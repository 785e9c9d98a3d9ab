/*
 * Wires this component into dependency injection. ConfigureServices registers its view models,
 * services and helpers, and Configure must then be called on the built provider. Configure
 * resolves the contract info service and hooks up its leasing-contract update events.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using Component.HearingAsAService.Utils;
using Component.HearingAsAService.ViewModels;
using Component.HearingAsAService.ViewModels.ContentViews;
using Component.HearingAsAService.Services;

namespace Component.HearingAsAService
{
    public static class Startup
    {
        /// <summary>
        /// With singleton lifetime, each view model and service is created once and shared, so
        /// event subscriptions made in their constructors happen a single time.
        /// </summary>
        public static void ConfigureServices(IServiceCollection services)
        {
            services.AddSingleton<LicenseInfoViewModel>();
            services.AddSingleton<HearingAsAServiceInfoViewModel>();

            services.AddSingleton<LicenseStatusViewModel>();
            services.AddSingleton<IContractDataAccessService, ContractDataAccessService>();
            services.AddSingleton<IBleHearingSystemService, BleHearingSystemService>();
            services.AddSingleton<IContractInfoService, ContractInfoService>();
            services.AddSingleton<IErrorMessageService, ErrorMessageService>();
            services.AddSingleton<AuthenticationHelper>();
            services.AddSingleton<IDateTimeHelper, DateTimeHelper>();
        }

        public static void Configure(IServiceProvider serviceProvider)
        {
            serviceProvider.GetRequiredService<IContractInfoService>().RegisterEventsToUpdateLeasingContracts();
        }
    }
}
