/*
 * Builds embedded-resource URIs for SVG images packed in this assembly, either under a per-brand
 * folder or directly under Images. The brand name and assembly full name are worked out on first
 * use and cached in static fields. The brand comes from the service provider that
 * Startup.Configure stores, so Configure must have run before a brand-specific image is requested.
 * Each named image property rebuilds its URI on every read.
 */
using SELLATIX.Apps.Component.ADB2CAuthorization.Model;
using Microsoft.Extensions.DependencyInjection;
using System.Reflection;

namespace SELLATIX.Apps.Component.ADB2CAuthorization.Forms
{
    public static class ImageConstants
    {
        static string _assemblyName;

        static string _brandName;
        public static string BrandName
        {
            get
            {
                // Resolved once and cached, so later reads keep the brand seen on the first call.
                if (_brandName == null)
                {
                    _brandName = Startup.ServiceProvider.GetService<IActiveBrandIdentifierProvider>().GetActiveBrand().ToString();
                }
                return _brandName;
            }
        }

        public static string GetImagePath(string name)
        {
            if (_assemblyName == null)
            {
                _assemblyName = typeof(ImageConstants).Assembly.FullName;
            }
            return "resource://SELLATIX.Apps.Component.ADB2CAuthorization.Forms.Images." + BrandName + "." + name + "?assembly=" + _assemblyName;
        }

        public static string GetGenericImagePath(string name)
        {
            if (_assemblyName == null)
            {
                _assemblyName = typeof(ImageConstants).Assembly.FullName;
            }
            return "resource://SELLATIX.Apps.Component.ADB2CAuthorization.Forms.Images." + name + "?assembly=" + _assemblyName;
        }

        static public string SignUp
        {
            get
            {
                return GetImagePath("SignUp.svg");
            }
        }

        static public string Logo
        {
            get
            {
                return GetImagePath("Logo.svg");
            }
        }

        static public string NoInternet
        {
            get
            {
                return GetImagePath("NoInternet.svg");
            }
        }

        static public string Logout
        {
            get
            {
                return GetImagePath("Logout.svg");
            }
        }

        static public string Close
        {
            get
            {
                return GetImagePath("Close.svg");
            }
        }

        static public string DeleteAccountIcon
        {
            get
            {
                // Unlike the other images, this path has no brand segment and does not touch the
                // brand provider.
                return GetGenericImagePath("DeleteAccountIcon.svg");
            }
        }
    }
}
