/*
 * Returns the culture from the culture service, except that an Arabic culture is swapped for a
 * neutral English culture.
 */
using System.Globalization;
using Component.Contracts;

namespace Component.Wellbeing.NormeVan.Extensions
{
    public static class ArabicWorkaroundExtension
    {
        public static CultureInfo GetCultureInfoOrFallbackForArabic(this ICultureInfoService cultureInfoService)
        {
            var arabicCulture = "ar";

            CultureInfo currentCultureInfo = cultureInfoService.GetCurrentCulture();

            // Only the two-letter language code is compared, so every Arabic region variant, such
            // as ar-SA, matches.
            bool currentCultureIsArabic = currentCultureInfo.TwoLetterISOLanguageName == arabicCulture;

            return currentCultureIsArabic ? new CultureInfo("en") : currentCultureInfo;
        }
    }
}
