using System.Linq;
using Component.ADB2CAuthorization.Model;
using Component.Branding;

namespace Component.ADB2CAuthorization.Claims
{
    /// <summary>
    /// Picks the claim names of the active brand: the brand's own sign-in configuration names them
    /// for Other; Vibe and NorriVio use the identity provider's standard claims.
    /// </summary>
    public class ClaimKeysFactory : IClaimKeysFactory
    {
        private static readonly IClaimKeys StandardClaimKeys = new ClaimKeys("oid", "email", "given_name");
        private readonly IActiveBrandIdentifierProvider _activeBrandIdentifierProvider;
        private readonly IActiveBrandProvider _activeBrandProvider;

        public ClaimKeysFactory(IActiveBrandIdentifierProvider activeBrandIdentifierProvider, IActiveBrandProvider activeBrandProvider)
        {
            _activeBrandIdentifierProvider = activeBrandIdentifierProvider;
            _activeBrandProvider = activeBrandProvider;
        }

        public IClaimKeys ActiveBrandClaimKeys
        {
            get
            {
                if (_activeBrandIdentifierProvider.GetActiveBrand() != BrandIdentifier.Other)
                {
                    return StandardClaimKeys;
                }
                // Every environment of a brand names its claims alike.
                var configuration = _activeBrandProvider.GetActiveBrand().GetAwaiter().GetResult().Adb2CConfigurations.Values.First();
                return new ClaimKeys(configuration.UseridClaimKey, configuration.EmailIdClaimKey, configuration.UserFirstNameClaimKey);
            }
        }
    }
}
