/*
 * Registers the onboarding popup pages as singletons and maps each to a route path in the view
 * repository. ConfigureServices fills the container, together with the base onboarding services.
 * Configure then runs the base onboarding setup before resolving IViewRepository and registering
 * each page type under its path.
 */
using System;
using Component.Contracts;
using Component.Onboarding.Forms.Views;
using Microsoft.Extensions.DependencyInjection;

namespace Component.Onboarding.Forms
{
    public static class Startup
    {
        private const string OnboardingWelcomePath = "/onboarding/welcome";
        private const string OnboardingWelcomeFeaturePath = "/onboarding/feature";

        public static void ConfigureServices(IServiceCollection services)
        {
            services.AddSingleton<FeaturePageShell>();
            services.AddSingleton<WelcomePageShell>();
            Onboarding.Startup.ConfigureServices(services);
        }

        public static void Configure(IServiceProvider serviceProvider)
        {
            Onboarding.Startup.Configure(serviceProvider);
            var viewRepository = serviceProvider.GetService<IViewRepository>();
            viewRepository.Register<WelcomePageShell>(OnboardingWelcomePath);
            viewRepository.Register<FeaturePageShell>(OnboardingWelcomeFeaturePath);
        }
    }
}
