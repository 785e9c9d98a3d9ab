/*
 * Resolves image paths by passing the name straight to the generic image-path helper.
 */
using Component.ADB2CAuthorization.Service;

namespace Component.ADB2CAuthorization.Forms.Services
{
    public class ResourcePathService : IResourcePathService
    {
        public string GetImagePath(string imageName)
        {
            return ImageConstants.GetGenericImagePath(imageName);
        }
    }
}
