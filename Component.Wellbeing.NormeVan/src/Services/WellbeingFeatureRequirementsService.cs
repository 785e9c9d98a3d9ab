/*
 * Reads the wellbeing feature requirements from branding metadata under a fixed key and throws
 * when that metadata is absent.
 */
using System;
using Component.Branding.Services;
using Component.Wellbeing.NormeVan.Interfaces;
using Component.Wellbeing.Abstractions.Models;
using System.Threading.Tasks;

namespace Component.Wellbeing.NormeVan.Services
{
    public class WellbeingFeatureRequirementsService : IWellbeingFeatureRequirementsService
    {
        private readonly IBrandingService _brandingService;

        private const string WellbeingFeatureRequirementsKey = "WellbeingFeatureRequirements";

        public WellbeingFeatureRequirementsService(IBrandingService brandingService)
        {
            _brandingService = brandingService;
        }
        public async Task<WellbeingFeatureRequirements> GetWellbeingFeatureRequirements()
        {
            var (dataExists, data) = await _brandingService.GetMetaDataIfExists<WellbeingFeatureRequirements>(WellbeingFeatureRequirementsKey);

            // Missing metadata is treated as an error rather than a default, so callers such as
            // the guest mode check must handle the exception.
            if (!dataExists)
            {
                throw new ArgumentException("WellbeingFeatureRequirements does not exists!");
            }

            return data;
        }
    }
}
