/*
 * Picks one of several XAML-supplied numbers based on the main display's width and height in
 * pixels. A fixed table of reference resolutions defines the size buckets. ProvideValue checks the
 * buckets from smallest to largest and returns the value of the first bucket whose bounds the
 * display meets. When that bucket's value is unset, it returns Default instead. The display
 * service is resolved once, when the extension is constructed.
 */
using System;
using System.Collections.Generic;
using Component.ADB2CAuthorization.Model;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.ADB2CAuthorization.Forms.MarkupExtension
{
    [ContentProperty("Default")]
    public class OnScreenSize : IMarkupExtension
    {
        private readonly IDeviceDisplay _deviceDisplay;

        public double Default { get; set; }

        public double? XS { get; set; }

        public double? S { get; set; }

        public double? M { get; set; }

        public double? L { get; set; }

        public double? XL { get; set; }

        public double? XXL { get; set; }

        /// <summary>
        /// Resolves the display service from the app's static service provider, so that provider
        /// must be ready before any XAML using this extension is loaded.
        /// </summary>
        public OnScreenSize() : this(() => Startup.ServiceProvider.GetService<IDeviceDisplay>())
        {
        }

        /// <summary>
        /// Width and height pairs that act as the upper bounds of each bucket.
        /// </summary>
        readonly IDictionary<ScreenSize, ScreenInfo> _screenSizes = new Dictionary<ScreenSize, ScreenInfo>
        {
            { ScreenSize.XS, new ScreenInfo(480, 800) },
            { ScreenSize.S, new ScreenInfo(720, 1280) },
            { ScreenSize.M, new ScreenInfo(828, 1792) },
            { ScreenSize.L, new ScreenInfo(1284, 2778) },
            { ScreenSize.XL, new ScreenInfo(1440, 3200) },
            { ScreenSize.XXL, new ScreenInfo(2732, 2048) }
        };

        public OnScreenSize(Func<IDeviceDisplay> resolveDeviceDisplayService)
        {
            _deviceDisplay = resolveDeviceDisplayService();
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            var height = _deviceDisplay.MainDisplayInfo.Height;
            var width = _deviceDisplay.MainDisplayInfo.Width;

            // Either dimension alone can place a display in a smaller bucket. For example, a
            // display 1440 wide by 1000 high skips XS but lands in S, because 1000 <= 1280.
            if (height <= _screenSizes[ScreenSize.XS].Height || width <= _screenSizes[ScreenSize.XS].Width)
                return XS ?? Default;

            if (height <= _screenSizes[ScreenSize.S].Height || width <= _screenSizes[ScreenSize.S].Width)
                return S ?? Default;

            // M and L use strict comparisons, while XS, S and XL include their bound. For example,
            // 1080 wide by 2340 high passes M because 2340 >= 1792 and 1080 >= 828, then lands in
            // L because 2340 < 2778.
            if (height < _screenSizes[ScreenSize.M].Height || width < _screenSizes[ScreenSize.M].Width)
                return M ?? Default;

            if (height < _screenSizes[ScreenSize.L].Height || width < _screenSizes[ScreenSize.L].Width)
                return L ?? Default;

            if (height <= _screenSizes[ScreenSize.XL].Height || width <= _screenSizes[ScreenSize.XL].Width)
                return XL ?? Default;

            // Any display that gets past the XL check exceeds both XL bounds, so it gets XXL, or
            // Default when XXL is unset.
            if (height > _screenSizes[ScreenSize.XL].Height || width > _screenSizes[ScreenSize.XL].Width)
                return XXL ?? Default;

            return Default;
        }
    }
}
