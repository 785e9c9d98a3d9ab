namespace Component.Wellbeing.NormeVan.Forms.Resources.Themes.Flat.DeviceConstants
{
    /// <summary>
    /// Flat theme sizes for medium devices.
    /// </summary>
    public class MediumThemableDeviceConstants : IThemableDeviceConstants
    {
        public double DistanceWalkedImageSize => 40;

        public double DefaultIconFontSize => 50;
    }
}
