/*
 * Names the claim keys for user ID, email and first name.
 */
namespace Component.ADB2CAuthorization.Claims
{
    public interface IClaimKeys
    {
        string UseridKey { get; }

        string EmailIdKey { get; }

        string UserFirstNameKey { get; }
    }
}
