/*
 * Converts a System.Drawing color to a SkiaSharp color, copying the red, green, blue and alpha
 * channels unchanged.
 */
using System.Drawing;
using SkiaSharp;

namespace Component.Wellbeing.NormeVan.Extensions
{
    public static class ColorExtensions
    {
        public static SKColor ToSKColor(this Color color)
        {
            return new SKColor(color.R, color.G, color.B, color.A);
        }
    }
}
