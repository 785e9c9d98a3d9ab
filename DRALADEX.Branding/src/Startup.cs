/*
 * Registers the brand providers as singletons, so every part resolving the active brand or
 * sub-brand shares one instance.
 */
using DRALADEX.Branding.Services;
using Component.Branding;
using Microsoft.Extensions.DependencyInjection;

namespace DRALADEX.Branding
{
    public static class Startup
    {
        public static void ConfigureServices(IServiceCollection services)
        {
            services.AddSingleton<IActiveBrandProvider, ActiveBrandProvider>();
            services.AddSingleton<ISubBrandService, SubBrandService>();
        }
    }
}
