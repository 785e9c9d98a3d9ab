/*
 * Finds a typeface that can render a given character by asking SkiaSharp's default font manager.
 */
using Component.Wellbeing.NormeVan.Interfaces;
using SkiaSharp;

namespace Component.Wellbeing.NormeVan.Services
{
    public class FallbackFontProvider : IFallbackFontProvider
    {
        public SKTypeface ProvideFallbackFont(char character)
        {
            return SKFontManager.Default.MatchCharacter(character);
        }
    }
}
