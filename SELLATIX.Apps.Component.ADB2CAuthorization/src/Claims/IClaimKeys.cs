/*
 * Claim key names for user id, email and first name, supplied per active brand.
 */
namespace SELLATIX.Apps.Component.ADB2CAuthorization.Claims
{
	public interface IClaimKeys
	{
		string UseridKey { get; }
		string EmailIdKey { get; }
		string UserFirstNameKey { get; }
	}

	public interface IClaimKeysFactory
	{
		IClaimKeys ActiveBrandClaimKeys { get; }
	}
}
