namespace SELLATIX.Apps.Component.PairingIdSync.Services.WebViewNavigation
{
    /// <summary>
    /// A navigation of the setup page's web view: the address it goes to, and whether the app
    /// takes it over (Cancel) instead of the web view loading it.
    /// </summary>
    public class WebViewNavigationParameter
    {
        public string Url { get; set; }

        public bool Cancel { get; set; }
    }
}
