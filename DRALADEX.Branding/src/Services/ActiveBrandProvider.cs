using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Component.Branding;
using Microsoft.Extensions.Logging;
using Xamarin.Essentials.Interfaces;

namespace DRALADEX.Branding.Services
{
    /// <summary>
    /// Provides the active brand details based on the installed app.
    /// </summary>
    public class ActiveBrandProvider : IActiveBrandProvider
    {
        /// <summary>
        /// Maps the second segment of the package name to a brand class name when the two differ,
        /// for example "hicontrol" gives "Vibe" and "co" gives "Orion". Keys are matched
        /// case-sensitively.
        /// </summary>
        private readonly IDictionary<string, string> _brandWithDifferentPackageName
            = new Dictionary<string, string>()
            {
                {"hicontrol", "Vibe"},
                {"co", "Orion"}
            };
        private readonly IAppInfo _appInfo;
        private readonly ILogger<ActiveBrandProvider> _logger;

        /// <summary>
        /// Constructor with body
        /// </summary>
        /// <param name="appInfo"></param>
        public ActiveBrandProvider(IAppInfo appInfo,
            ILogger<ActiveBrandProvider> logger)
        {
            _appInfo = appInfo;
            _logger = logger;
        }

        /// <inheritdoc/>
        public async Task<IBrand> GetActiveBrand()
        {
            try
            {
                // Takes the second dot-separated segment, so "com.hicontrol.app" yields
                // "hicontrol". A package name with no dot throws here and the method returns null.
                var packageName = _appInfo.PackageName.Split('.')[1];

                string nameSpace = "DRALADEX.Branding";
                string brandFolder = "Brand";
                // Empty, so the type name is "DRALADEX.Branding.Brand." plus the class name with
                // no extra folder.
                string importSubFolder = string.Empty;

                _logger.LogInformation("Packagename - " + packageName);

                var brandClassName = this.GetBrandClass(packageName);
                _logger.LogInformation("brandClassName - " + brandClassName);

                // The type lookup ignores case and throws when no type matches, so a package
                // segment without a brand class ends in the catch block. The brand class needs a
                // public parameterless constructor.
                var brand = (IBrand)Activator.CreateInstance(
                    typeof(ActiveBrandProvider)
                            .Assembly
                            .GetType(nameSpace + "." + brandFolder + importSubFolder + "." + brandClassName, true, true));

                _logger.LogInformation($"Active brand created  - {brand}");
                // The work is synchronous; the result is only wrapped in a completed task.
                return await Task.FromResult(brand);
            }
            catch(Exception e)
            {
                // Only the message is logged and null is returned, so callers must handle a null
                // brand.
                _logger.LogError("Exception ocurred in GetActiveBrand - " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Method to get the brand class for the given package name)
        /// </summary>
        /// <param name="brandName">package name to match with the brand</param>
        /// <returns>Branch class name</returns>
        private string GetBrandClass(string brandName)
        {
            // Falls back to the package segment itself, which must then match a class name apart
            // from case.
            if (_brandWithDifferentPackageName.ContainsKey(brandName))
            {
                return _brandWithDifferentPackageName[brandName];
            }

            return brandName;
        }
    }
}
