namespace Component.ADB2CAuthorization.Forms.MarkupExtension
{
    /// <summary>
    /// The size limit of a screen-size class, in pixels.
    /// </summary>
    public class ScreenInfo
    {
        public ScreenInfo(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; }

        public double Height { get; }
    }
}
