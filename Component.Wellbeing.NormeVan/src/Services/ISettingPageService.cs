namespace Component.Wellbeing.NormeVan.Services
{
    /// <summary>
    /// Service to open the OS bluetooth settings page
    /// It can open other setting pages but currently this is the only one need
    /// </summary>
    public interface ISettingPageService
    {
        /// <summary>
        /// Opens the OS bluetooth setting page
        /// </summary>
        void OpenBluetoothSettingPage();
    }
}
