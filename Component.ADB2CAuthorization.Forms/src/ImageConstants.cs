using Microsoft.Extensions.DependencyInjection;

namespace Component.ADB2CAuthorization.Forms
{
    /// <summary>
    /// Static class for image constants
    /// </summary>
    public static class ImageConstants
    {
        private static string _assemblyName;

        private static string _brandName;

        /// <summary>
        /// Brand name from where image needed of if from generic path;
        /// </summary>
        public static string BrandName
        {
            get
            {
                // The brand is resolved once and cached, so a later change of active brand is not
                // picked up; Startup.Configure must have run first, or ServiceProvider is null.
                if(_brandName == null) 
                { 
                    var activeBrandIdentifierProvider = Startup.ServiceProvider.GetService<IActiveBrandIdentifierProvider>();
                    // The enum name is used as a resource folder, so renaming a BrandIdentifier
                    // member breaks every brand image path.
                    _brandName = activeBrandIdentifierProvider.GetActiveBrand().ToString();
                }
                return _brandName;
            }
        }

        /// <summary>
        /// function returns destination of image including <paramref name="name"/>.
        /// it is based on the containers path for the selected brand.
        /// Last slash should not be there, Dot in Format is also not required.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string GetImagePath(string name)
        {
            if (_assemblyName == null)
            {
                // The full assembly name is cached on first use; both path builders share it.
                _assemblyName = typeof(ImageConstants).Assembly.FullName;
            }
            return $"resource://Component.ADB2CAuthorization.Forms.Images.{BrandName}.{name}?assembly=" + _assemblyName;
        }

        /// <summary>
        /// function returns destination of image at generic place based on the brand.
        /// </summary>
        /// <param name="name"> pass the image name example NoInternet.svg</param>
        /// <returns></returns>
        public static string GetGenericImagePath(string name)
        {
            if (_assemblyName == null)
            {
                _assemblyName = typeof(ImageConstants).Assembly.FullName;
            }
            // Unlike GetImagePath, this skips the brand segment, so the image must sit directly
            // under the Images folder.
            return $"resource://Component.ADB2CAuthorization.Forms.Images.{name}?assembly=" + _assemblyName;
        }

        /// <summary>
        /// Image for SignUp Screen
        /// </summary>
        public static string SignUp => GetImagePath("SignUp.svg");

        /// <summary>
        /// Image for any Logo
        /// </summary>
        public static string Logo => GetImagePath("Logo.svg");

        /// <summary>
        /// Image for any No Internet Page
        /// </summary>
        public static string NoInternet => GetImagePath("NoInternet.svg");

        /// <summary>
        /// Image for Logout Button
        /// </summary>
        public static string Logout => GetImagePath("Logout.svg");

        /// <summary>
        /// Image for Close Popup
        /// </summary>
        public static string Close => GetImagePath("Close.svg");

        /// <summary>
        /// Image for Delete Account
        /// </summary>
        public static string DeleteAccountIcon => GetGenericImagePath("DeleteAccountIcon.svg");
    }
}
