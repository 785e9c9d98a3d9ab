using System;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Contracts.Models;

namespace Component.Branding.Services
{
    /// <summary>
    /// Feature switches of the active brand: on, off, or undefined when the brand has no entry.
    /// </summary>
    public class ApplicationFeatureService : IApplicationFeatureService
    {
        private readonly IActiveBrandProvider _activeBrandProvider;

        public ApplicationFeatureService(IActiveBrandProvider activeBrandProvider)
        {
            _activeBrandProvider = activeBrandProvider;
        }

        public async Task<FeatureStatus> GetApplicationFeatureStatus(string featureName)
        {
            var brand = await _activeBrandProvider.GetActiveBrand();
            if (brand == null || !brand.ToggleFeatures.TryGetValue(featureName, out var isOn))
            {
                return FeatureStatus.ApplicationSupportsFunctionalityConfigurationUndefined;
            }
            return isOn ? FeatureStatus.Enabled : FeatureStatus.Disabled;
        }
    }

    /// <summary>
    /// Component colours: the active brand's colour named "Component/Name" when it has one, else
    /// the key's default.
    /// </summary>
    public class ColorRepository : IColorRepository
    {
        private readonly Lazy<IBrand> _brand;

        public ColorRepository(IActiveBrandProvider activeBrandProvider)
        {
            // The brand follows the app's package name, which stays for the app's life, so it is
            // created once for all the colours. The brand provider completes synchronously, so
            // callers that block do not wait on a context.
            _brand = new Lazy<IBrand>(() => activeBrandProvider.GetActiveBrand().GetAwaiter().GetResult());
        }

        public Task<System.Drawing.Color> Retrieve(ColorKey colorKey)
        {
            var brand = _brand.Value;
            if (brand != null && brand.Colors.TryGetValue(colorKey.ToString(), out var hex))
            {
                return Task.FromResult(System.Drawing.ColorTranslator.FromHtml(hex));
            }
            return Task.FromResult(colorKey.DefaultColor);
        }
    }
}
