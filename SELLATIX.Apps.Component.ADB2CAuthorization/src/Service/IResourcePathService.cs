/*
 * Maps an image name to a path for that image resource.
 */
namespace SELLATIX.Apps.Component.ADB2CAuthorization.Service
{
	public interface IResourcePathService
	{
		string GetImagePath(string imageName);
	}
}
