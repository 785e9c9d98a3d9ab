/*
 * Six screen size classes, declared in order from XS to XXL.
 */
namespace SELLATIX.Apps.Component.ADB2CAuthorization.Model
{
	public enum ScreenSize
	{
		XS,
		S,
		M,
		L,
		XL,
		XXL
	}
}
