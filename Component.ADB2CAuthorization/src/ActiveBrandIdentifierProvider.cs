using Component.ADB2CAuthorization.Model;
using Component.Branding;
using DRALADEX.Branding.Enum;

namespace Component.ADB2CAuthorization
{
    /// <summary>
    /// Tells the component's brand from the display id of the app's active brand: NorriVio and
    /// Vibe have their own settings and views, every other brand is Other.
    /// </summary>
    public class ActiveBrandIdentifierProvider : IActiveBrandIdentifierProvider
    {
        private readonly IActiveBrandProvider _activeBrandProvider;

        public ActiveBrandIdentifierProvider(IActiveBrandProvider activeBrandProvider)
        {
            _activeBrandProvider = activeBrandProvider;
        }

        public BrandIdentifier GetActiveBrand()
        {
            // The brand provider completes synchronously.
            var brand = _activeBrandProvider.GetActiveBrand().GetAwaiter().GetResult();
            switch ((BrandDisplayId?)brand?.BrandInfo.DisplayId)
            {
                case BrandDisplayId.Vibe:
                    return BrandIdentifier.Vibe;
                case BrandDisplayId.NorriVio:
                    return BrandIdentifier.NorriVio;
                default:
                    return BrandIdentifier.Other;
            }
        }
    }
}
