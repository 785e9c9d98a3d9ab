namespace Component.Wellbeing.NormeVan.Forms.Resources.Themes.Modern.DeviceConstants
{
    /// <summary>
    /// Modern theme sizes for small devices.
    /// </summary>
    public class SmallThemableDeviceConstants : IThemableDeviceConstants
    {
        public double DistanceWalkedImageSize => 36;

        public double DefaultIconFontSize => 48;
    }
}
