/*
 * Registers LocalizationService as the singleton ILocalizationService, so one instance and its
 * brand subscription serve the whole container.
 */
using Component.Contracts;
using Microsoft.Extensions.DependencyInjection;

namespace Localization
{
    public static class Startup
    {
        public static void ConfigureServices(IServiceCollection services)
        {
            services.AddSingleton<ILocalizationService, LocalizationService>();
        }
    }
}
