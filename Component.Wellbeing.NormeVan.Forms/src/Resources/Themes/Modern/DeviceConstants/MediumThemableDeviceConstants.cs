namespace Component.Wellbeing.NormeVan.Forms.Resources.Themes.Modern.DeviceConstants
{
    /// <summary>
    /// Modern theme sizes for medium devices.
    /// </summary>
    public class MediumThemableDeviceConstants : IThemableDeviceConstants
    {
        public double DistanceWalkedImageSize => 46;

        public double DefaultIconFontSize => 60;
    }
}
