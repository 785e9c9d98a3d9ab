using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Component.Branding;
using Microsoft.Extensions.Logging;
using Xamarin.Essentials.Interfaces;

namespace DRALADEX.Branding.Services
{
    public class SubBrandService : ISubBrandService
    {
        private readonly IAppInfo _appInfo;
        private readonly ILogger<SubBrandService> _logger;
        public SubBrandService(IAppInfo appInfo,
            ILogger<SubBrandService> logger)
        {
            _appInfo = appInfo;
            _logger = logger;
        }

        /// <summary>
        /// Creates every brand type in the namespace "DRALADEX.Branding.Brand.&lt;package
        /// segment&gt;" and collects their BrandInfo. Returns an empty list when no type matches.
        /// </summary>
        public List<BrandInfo> GetSupportedBrands()
        {
            var packageName = _appInfo.PackageName.Split('.')[1];
            _logger.LogInformation("GetSupportedBrands - Packagename - " + packageName);

            var supportedBrands = new List<BrandInfo>();
            var brandFolder = "Brand";
            var assembleyName = "DRALADEX.Branding";
            // Types with no namespace make Namespace.Equals throw, so every type in this assembly
            // must sit in a namespace.
            var types = Assembly.GetExecutingAssembly()
                .GetTypes()
                .Where(t => t.Namespace.Equals($"{assembleyName}.{brandFolder}.{packageName}",
                    StringComparison.OrdinalIgnoreCase))
                .ToList();

            foreach (var type in types)
            {
                // Types that do not implement IBrand are skipped. Any matched type without a
                // parameterless constructor throws.
                var obj = Activator.CreateInstance(type) as IBrand;
                if (obj != null)
                {
                    supportedBrands.Add(obj.BrandInfo);
                }
            }
            // The list is logged through its ToString, so the entries themselves do not appear.
            _logger.LogInformation($"GetSupportedBrands - No of Brands - {supportedBrands.Count} with Brandinfo {supportedBrands}.");
            return supportedBrands;
        }

        public BrandInfo GetDefaultBrand()
        {
            var packageName = _appInfo.PackageName.Split('.')[1];
            _logger.LogInformation("GetDefaultBrand - Packagename - " + packageName);

            string nameSpace = "DRALADEX.Branding";
            string brandFolder = "Brand";

            // For the segment "co" this gives the type "DRALADEX.Branding.Brand.co.Defaultco". The
            // alias map used by ActiveBrandProvider is not applied here.
            var defaultBrandFileName = $"Default{packageName}";
            // Throws when the type is missing, since the lookup runs with throwOnError set.
            // Nothing is caught here.
            var defaultBrand = (IBrand)Activator.CreateInstance(
                typeof(ActiveBrandProvider)
                        .Assembly
                        .GetType(nameSpace + "." + brandFolder + "." + packageName + "." + defaultBrandFileName, true, true));
            _logger.LogInformation($"GetDefaultBrand - ActiveBrand {defaultBrand} with Brandinfo {defaultBrand.BrandInfo}.");
            return defaultBrand.BrandInfo;
        }
    }
}
