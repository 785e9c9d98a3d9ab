// Stand-in for Microcharts.Forms' ChartView: draws its chart on a SkiaSharp surface at the phone
// screen's pixel density (as the canvas view does on the phone) and shows the drawn PNG as its
// image. It redraws when the chart or its size changes.
using System;
using System.IO;
using SkiaSharp;
using Xamarin.Essentials.Implementation;
using Xamarin.Forms;

namespace Microcharts.Forms
{
    public class ChartView : ContentView
    {
        public static readonly BindableProperty ChartProperty = BindableProperty.Create(nameof(Chart), typeof(Chart), typeof(ChartView),
            propertyChanged: (bindable, oldValue, newValue) => ((ChartView)bindable).Redraw());

        private readonly Image _image = new Image { Aspect = Aspect.AspectFit };

        public ChartView()
        {
            Content = _image;
        }

        public Chart Chart
        {
            get => (Chart)GetValue(ChartProperty);
            set => SetValue(ChartProperty, value);
        }

        /// <summary>
        /// The last drawn chart as PNG, or null before a chart is set.
        /// </summary>
        public byte[] Png { get; private set; }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(Width) || propertyName == nameof(Height) ||
                propertyName == nameof(WidthRequest) || propertyName == nameof(HeightRequest))
            {
                Redraw();
            }
        }

        private void Redraw()
        {
            var chart = Chart;
            if (chart == null)
            {
                Png = null;
                _image.Source = null;
                return;
            }
            var display = PhoneSettings.Display;
            var width = Width > 0 ? Width : WidthRequest > 0 ? WidthRequest : display.Width / display.Density;
            var height = Height > 0 ? Height : HeightRequest > 0 ? HeightRequest : width / 2;
            var pixelWidth = Math.Max(1, (int)(width * display.Density));
            var pixelHeight = Math.Max(1, (int)(height * display.Density));
            using (var surface = SKSurface.Create(new SKImageInfo(pixelWidth, pixelHeight)))
            {
                chart.Draw(surface.Canvas, pixelWidth, pixelHeight);
                using (var image = surface.Snapshot())
                using (var data = image.Encode(SKEncodedImageFormat.Png, 100))
                {
                    var png = data.ToArray();
                    Png = png;
                    _image.Source = ImageSource.FromStream(() => new MemoryStream(png));
                }
            }
        }
    }
}
