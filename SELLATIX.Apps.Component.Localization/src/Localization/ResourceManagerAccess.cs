/*
 * Builds a ResourceManager for a brand by loading the package assembly by name and deriving a
 * brand-specific resource base name; null or empty brands are rejected first.
 */
using System;
using System.Resources;

namespace Localization
{
    public class ResourceManagerAccess
    {
        private const string PackageName = "SELLATIX.Apps.Component.Localization";

        public static ResourceManager ForBrand(string brandName)
        {
            AssertBrandNotEmpty(brandName);
            var resourceAssembly = System.Reflection.Assembly.Load(PackageName);
            // Base name pattern: brand "Alpha" gives
            // "SELLATIX.Apps.Component.Localization.Alpha.Localization".
            return new ResourceManager($"SELLATIX.Apps.Component.Localization.{brandName}.Localization", resourceAssembly);
        }

        private static void AssertBrandNotEmpty(string brandName)
        {
            // Null and empty names both throw before any assembly load is attempted.
            if (string.IsNullOrEmpty(brandName))
            {
                throw new ArgumentNullException(nameof(brandName));
            }
        }
    }
}
