/*
 * Reports which BrandIdentifier value is currently active.
 */
using Component.ADB2CAuthorization.Model;

namespace Component.ADB2CAuthorization
{
    public interface IActiveBrandIdentifierProvider
    {
        BrandIdentifier GetActiveBrand();
    }
}
