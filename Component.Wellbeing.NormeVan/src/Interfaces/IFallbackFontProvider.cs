/*
 * Returns the SkiaSharp typeface used to draw a given character.
 */
using SkiaSharp;

namespace Component.Wellbeing.NormeVan.Interfaces
{
    public interface IFallbackFontProvider
    {
        SKTypeface ProvideFallbackFont(char character);
    }
}
