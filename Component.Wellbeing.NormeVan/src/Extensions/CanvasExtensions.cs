/*
 * Small drawing and sequence helpers. One draws text on a SkiaSharp canvas with each word on its
 * own stacked line. The other two lazily replace or insert a single element by position in a
 * sequence.
 */
using SkiaSharp;
using System.Collections.Generic;
using System.Linq;

namespace Component.Wellbeing.NormeVan.Extensions
{
    public static class CanvasExtensions
    {
        public static void DrawMultiLineText(this SKCanvas skCanvas, string text, float x, float y, SKPaint paint,
            float textMargin)
        {
            if (string.IsNullOrWhiteSpace(text) || skCanvas == null)
            {
                return;
            }

            // Splits on single spaces only, so two spaces in a row yield an empty entry that still
            // uses up a line.
            List<string> splitText = text.Split(' ').ToList();
            for (var i = 0; i < splitText.Count; i++)
            {
                string t = splitText[i];
                // Word i is drawn at y + textMargin * i; with a margin of 12 the third word lands
                // at y + 24.
                skCanvas.DrawText(t, x, y + (textMargin * i), paint);
            }
        }

        public static IEnumerable<T> ReplaceGraphEntry<T>(this IEnumerable<T> enumerable, int index, T value)
        {
            // An index outside the sequence leaves it unchanged, and nothing runs until the result
            // is enumerated.
            return enumerable.Select((x, i) => index == i ? value : x);
        }

        public static IEnumerable<T> InsertGraphEntry<T>(this IEnumerable<T> enumerable, int index, T value)
        {
            // The value is placed before the element at index, so an index equal to or past the
            // count inserts nothing and cannot append.
            return enumerable.SelectMany((x, i) => index == i ? new[] { value, x } : new[] { x });
        }
    }
}
