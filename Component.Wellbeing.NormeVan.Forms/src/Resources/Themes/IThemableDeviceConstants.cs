namespace Component.Wellbeing.NormeVan.Forms.Resources.Themes
{
    /// <summary>
    /// Sizes that differ per theme and device size. Each property becomes the resource key
    /// "Wellbeing." + its name.
    /// </summary>
    public interface IThemableDeviceConstants
    {
        double DistanceWalkedImageSize { get; }

        double DefaultIconFontSize { get; }
    }
}
