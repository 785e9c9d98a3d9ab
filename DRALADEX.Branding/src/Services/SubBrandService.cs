/*
 * Reports which brands this app carries and which one is active. GetSupportedBrands finds the
 * brand classes by reflection over the executing assembly's Brand namespace, creates each and
 * collects its BrandInfo. GetDefaultBrand asks the injected active brand provider, which chooses a
 * class from the package name, and returns that brand's BrandInfo.
 */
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
        private readonly IActiveBrandProvider _activeBrandProvider;
        private readonly ILogger<SubBrandService> _logger;
        public SubBrandService(IAppInfo appInfo,
            IActiveBrandProvider activeBrandProvider,
            ILogger<SubBrandService> logger)
        {
            _appInfo = appInfo;
            _activeBrandProvider = activeBrandProvider;
            _logger = logger;
        }

        /// <summary>
        /// Creates every brand type in the namespace "DRALADEX.Branding.Brand", where this app's
        /// brands live, and collects their BrandInfo.
        /// </summary>
        public List<BrandInfo> GetSupportedBrands()
        {
            // Split('.')[1] takes the second dot-separated segment, e.g. "a.hicontrol.b" gives
            // "hicontrol"; a name with no dot throws IndexOutOfRangeException, which is not caught
            // here. The segment is only logged.
            var packageName = _appInfo.PackageName.Split('.')[1];
            _logger.LogInformation("GetSupportedBrands - Packagename - " + packageName);

            var supportedBrands = new List<BrandInfo>();
            var brandFolder = "Brand";
            var assembleyName = "DRALADEX.Branding";
            // The namespace must match exactly, ignoring case, so types in deeper namespaces are
            // left out; results follow GetTypes order, which is not fixed.
            var types = Assembly.GetExecutingAssembly()
                .GetTypes()
                .Where(t => string.Equals(t.Namespace, $"{assembleyName}.{brandFolder}",
                    StringComparison.OrdinalIgnoreCase))
                .ToList();

            foreach (var type in types)
            {
                // Each type in the namespace needs a public parameterless constructor, or
                // CreateInstance throws and the whole call fails; a type that is not an IBrand
                // gives null and is skipped.
                var obj = Activator.CreateInstance(type) as IBrand;
                if (obj != null)
                {
                    supportedBrands.Add(obj.BrandInfo);
                }
            }
            _logger.LogInformation($"GetSupportedBrands - No of Brands - {supportedBrands.Count} with Brandinfo {supportedBrands}.");
            return supportedBrands;
        }

        /// <summary>
        /// The brand the package names, as the active brand provider picks it.
        /// </summary>
        public BrandInfo GetDefaultBrand()
        {
            // Only logged, as above; the provider splits the package name itself.
            var packageName = _appInfo.PackageName.Split('.')[1];
            _logger.LogInformation("GetDefaultBrand - Packagename - " + packageName);

            // The provider completes synchronously.
            var defaultBrand = _activeBrandProvider.GetActiveBrand().GetAwaiter().GetResult();
            _logger.LogInformation($"GetDefaultBrand - ActiveBrand {defaultBrand} with Brandinfo {defaultBrand.BrandInfo}.");
            // Expects the provider to have returned a brand instance; BrandInfo is built anew by
            // that brand's property.
            return defaultBrand.BrandInfo;
        }
    }
}
