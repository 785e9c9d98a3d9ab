namespace Component.Wellbeing.NormeVan.Forms.Resources.Themes.Flat.DeviceConstants
{
    /// <summary>
    /// Flat theme sizes for small devices.
    /// </summary>
    public class SmallThemableDeviceConstants : IThemableDeviceConstants
    {
        public double DistanceWalkedImageSize => 30;

        public double DefaultIconFontSize => 40;
    }
}
