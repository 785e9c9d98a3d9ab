/*
 * Exposes the claim key set belonging to the currently active brand.
 */
namespace Component.ADB2CAuthorization.Claims
{
    public interface IClaimKeysFactory
    {
        IClaimKeys ActiveBrandClaimKeys { get; }
    }
}
