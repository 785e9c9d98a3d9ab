/*
 * Registers OnboardingService as a singleton so its registrations persist across resolutions, and
 * keeps the built service provider in a static property once Configure is called.
 */
using System;
using Component.Contracts;
using Microsoft.Extensions.DependencyInjection;

namespace Component.Onboarding
{
    public static class Startup
    {
        public static IServiceProvider ServiceProvider { get; private set; }

        public static void ConfigureServices(IServiceCollection services)
        {
            services.AddSingleton<IOnboardingService, OnboardingService>();
        }

        public static void Configure(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
        }
    }
}
