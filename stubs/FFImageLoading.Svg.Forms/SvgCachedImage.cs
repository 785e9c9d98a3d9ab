// Stand-in for the FFImageLoading.Svg.Forms library, which is not served here: a view that shows
// an SVG image from its source, an image path. Nothing is drawn off the phone.
using Xamarin.Forms;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : View
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(object), typeof(SvgCachedImage));

        public static readonly BindableProperty FadeAnimationEnabledProperty =
            BindableProperty.Create(nameof(FadeAnimationEnabled), typeof(bool), typeof(SvgCachedImage), true);

        /// <summary>
        /// The image's path, such as "resource://Name.svg?assembly=Assembly".
        /// </summary>
        public object Source
        {
            get => GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        /// <summary>
        /// Whether a newly loaded image fades in.
        /// </summary>
        public bool FadeAnimationEnabled
        {
            get => (bool)GetValue(FadeAnimationEnabledProperty);
            set => SetValue(FadeAnimationEnabledProperty, value);
        }
    }
}
