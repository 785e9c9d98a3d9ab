/*
 * Reports which BrandIdentifier value is currently active in the app.
 */
using SELLATIX.Apps.Component.ADB2CAuthorization.Model;

namespace SELLATIX.Apps.Component.ADB2CAuthorization
{
	public interface IActiveBrandIdentifierProvider
	{
        BrandIdentifier GetActiveBrand();
	}
}
