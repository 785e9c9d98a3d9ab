/*
 * Draws a ring-shaped progress gauge with SkiaSharp. DrawContent clears the canvas and works out
 * the centre and radius. It then draws a 330-degree background track and, on top of it, an arc for
 * the first entry. That arc's sweep is the entry's share of the MinValue..MaxValue range, scaled
 * by the animation progress.
 */
using System;
using System.Linq;
using Microcharts;
using SkiaSharp;

namespace Component.Wellbeing.NormeVan.Charts
{
	public class CircularProgressBar : Chart
	{
        private const float DefaultStartAngle = -90;

        public float MinValue { get; set; }

        private float ValueRange => MaxValue - MinValue;

        /// <summary>
        /// Passed straight to both arcs as their stroke width; unlike Radius, a negative value is
        /// not replaced by a computed one.
        /// </summary>
        public float LineSize { get; set; } = -1;

        /// <summary>
        /// Angle in degrees where both arcs begin; with Skia's y axis pointing down, 0 is the
        /// right-hand side and -90 the top. Positive values are shifted 15 degrees before drawing.
        /// </summary>
        public float StartAngle { get; set; } = DefaultStartAngle;

        /// <summary>
        /// Any negative value makes DrawContent fit the ring inside the canvas minus Margin
        /// instead.
        /// </summary>
        public float Radius { get; set; } = -1;

        public float MaxValue { get; set; } = 100;

		public override void DrawContent(SKCanvas canvas, int width, int height)
		{
		    if (Entries == null || canvas == null || !Entries.Any())
		    {
		        return;
		    }

            canvas.Clear(SKColors.Transparent);

            // Largest radius that fits the shorter side: for a 300x200 canvas with Margin 20, (200
            // - 40) / 2 = 80.
            var smallest = (Math.Min(width, height) - (2 * Margin)) / 2f;
		    var cx = (width / 2);
		    var cy = (height / 2);
            var lineSize = LineSize;
            var radius = Radius < 0 ? smallest : Radius;

            // Only the first entry is drawn.
            var entry = Entries.ElementAt(0);

            // The track is drawn before the progress so the coloured arc lies over it.
            DrawProgressBarBackground(canvas, radius, cx, cy, lineSize);
			DrawCurrentProgress(canvas, entry, radius, cx, cy, lineSize);
		}

        #region Draw

        private void DrawProgressBarBackground(SKCanvas canvas, float radius, int cx, int cy, float strokeWidth)
        {
            using (var paint = new SKPaint
            {
                Style = SKPaintStyle.Stroke,
                StrokeWidth = strokeWidth,
                Color = BackgroundColor,
                IsAntialias = true,
                StrokeCap = SKStrokeCap.Square
            })
            using (var path = new SKPath())
            {
                // The background always sweeps the 330-degree track.
                var mDegree = 330;
                // Negative start angles are used as they are; zero or positive ones move 15
                // degrees clockwise, so 0 becomes 15.
                var startAngle = StartAngle < 0 ? StartAngle : StartAngle + 15;
                
                path.AddArc(SKRect.Create(cx - radius, cy - radius, 2 * radius, 2 * radius), startAngle, mDegree);
                
                canvas.DrawPath(path, paint);
            }
        }

		private void DrawCurrentProgress(SKCanvas canvas, Entry entry, float radius, int cx, int cy, float strokeWidth)
		{
            using (var paint = new SKPaint
            {
                Style = SKPaintStyle.Stroke,
                StrokeWidth = strokeWidth,
                StrokeCap = SKStrokeCap.Square,
                Color = entry.Color,
                IsAntialias = true
            })
            using (var path = new SKPath())
		    {
                // The sweep is the entry's fraction of the range times 330 degrees, with the
                // value's sign dropped. With MinValue 0, MaxValue 100, value 50 and
                // AnimationProgress 1, the arc sweeps 165 degrees, half the track.
                var mDegree = (AnimationProgress * 330) * (Math.Abs(entry.Value) - MinValue) / ValueRange;
                var startAngle = StartAngle < 0 ? StartAngle : StartAngle + 15;

                path.AddArc(SKRect.Create(cx - radius, cy - radius, 2 * radius, 2 * radius), startAngle, mDegree);

                canvas.DrawPath(path, paint);
            }
		}

        #endregion
    }
}
