// Stand-in for the Microcharts library (the API from before 0.9.5, when an entry was still called
// Entry): the chart base, the point chart's layout helpers and the entries, drawing on a SkiaSharp
// canvas. Charts are drawn complete at once (no animation).
using System;
using System.Collections.Generic;
using System.Linq;
using SkiaSharp;

namespace Microcharts
{
    /// <summary>
    /// Direction of the text of a label.
    /// </summary>
    public enum Orientation
    {
        Horizontal,
        Vertical,
    }

    /// <summary>
    /// One value of a chart with its labels and colours.
    /// </summary>
    public class Entry
    {
        public Entry(float value)
        {
            Value = value;
        }

        public float Value { get; }

        public string Label { get; set; }

        public string ValueLabel { get; set; }

        public SKColor Color { get; set; } = SKColors.Black;

        public SKColor TextColor { get; set; } = SKColors.Gray;
    }

    /// <summary>
    /// A chart of entries drawn on a canvas: Draw clears it with the background colour, then the
    /// subclass draws its content.
    /// </summary>
    public abstract class Chart
    {
        public IEnumerable<Entry> Entries { get; set; }

        public float Margin { get; set; } = 20;

        public float LabelTextSize { get; set; } = 16;

        public SKTypeface Typeface { get; set; }

        public SKColor BackgroundColor { get; set; } = SKColors.White;

        public bool IsAnimated { get; set; } = true;

        /// <summary>
        /// Share of the animation drawn so far; charts are drawn complete, so it is always 1.
        /// </summary>
        public float AnimationProgress { get; } = 1;

        public float MaxValue { get; set; }

        public float MinValue { get; set; }

        public void Draw(SKCanvas canvas, int width, int height)
        {
            canvas.Clear(BackgroundColor);
            DrawContent(canvas, width, height);
        }

        public abstract void DrawContent(SKCanvas canvas, int width, int height);

        /// <summary>
        /// The font of the labels: the chart's typeface at the given size.
        /// </summary>
        protected SKFont CreateFont(float size) => new SKFont(Typeface ?? SKTypeface.Default, size);
    }

    /// <summary>
    /// A chart of values placed over their labels; subclasses draw the values.
    /// </summary>
    public abstract class PointChart : Chart
    {
        public float PointSize { get; set; } = 14;

        public Orientation LabelOrientation { get; set; } = Orientation.Horizontal;

        public Orientation ValueLabelOrientation { get; set; } = Orientation.Horizontal;

        /// <summary>
        /// The bounds of each label at the label text size; an empty label measures empty.
        /// </summary>
        protected SKRect[] MeasureLabels(string[] labels)
        {
            using (var font = CreateFont(LabelTextSize))
            {
                return labels.Select(label =>
                {
                    if (string.IsNullOrEmpty(label))
                    {
                        return SKRect.Empty;
                    }
                    font.MeasureText(label, out var bounds);
                    return bounds;
                }).ToArray();
            }
        }

        /// <summary>
        /// The y of the value 0 in a value area of <paramref name="itemHeight"/> below the header,
        /// with MaxValue at its top and MinValue at its bottom.
        /// </summary>
        protected float CalculateYOrigin(float itemHeight, float headerHeight)
        {
            if (MaxValue <= 0)
            {
                return headerHeight;
            }
            if (MinValue > 0)
            {
                return headerHeight + itemHeight;
            }
            return headerHeight + MaxValue / (MaxValue - MinValue) * itemHeight;
        }

        /// <summary>
        /// Draws each non-empty label centred on its point, in its colour: horizontal text below
        /// the point (above it when <paramref name="isTop"/>), vertical text turned to read upwards.
        /// </summary>
        protected void DrawLabels(SKCanvas canvas, string[] texts, SKPoint[] points, SKRect[] sizes, SKColor[] colors,
            Orientation orientation, bool isTop, SKSize itemSize, float height)
        {
            using (var font = CreateFont(LabelTextSize))
            using (var paint = new SKPaint { IsAntialias = true, Style = SKPaintStyle.Fill })
            {
                for (var i = 0; i < Math.Min(texts.Length, points.Length); i++)
                {
                    if (string.IsNullOrEmpty(texts[i]))
                    {
                        continue;
                    }
                    paint.Color = colors[i];
                    var size = sizes[i];
                    canvas.Save();
                    if (orientation == Orientation.Vertical)
                    {
                        canvas.Translate(points[i].X + LabelTextSize / 2, isTop ? points[i].Y : points[i].Y + size.Width);
                        canvas.RotateDegrees(-90);
                        canvas.DrawText(texts[i], 0, 0, font, paint);
                    }
                    else
                    {
                        var y = isTop ? points[i].Y - size.Height : points[i].Y + LabelTextSize;
                        canvas.DrawText(texts[i], points[i].X - size.Width / 2, y, font, paint);
                    }
                    canvas.Restore();
                }
            }
        }
    }
}
