/*
 * Backs a web view that shows a setup page. When navigated to with a HiSetUpFeature parameter, it
 * shows the activity loader, fetches the base configuration URL from IUrlService, appends a suffix
 * for the chosen feature and sets WebViewSource. Fitting and redo fitting fill format slots from
 * the stored HIDeviceInfo or, for manual setup on the BrandDisplayId.Orion brand, from fixed
 * constants. Fine tuning and loudness append fixed constants. Navigation events from the web view
 * are passed on to IWebViewNavigationService through NavigatedCommand.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Component.Command;
using Component.Contracts;
using Component.Contracts.Models;
using Component.Core.Navigation;
using Microsoft.Extensions.Logging;
using SELLATIX.Apps.Component.PairingIdSync.Model;
using SELLATIX.Apps.Component.PairingIdSync.Services;
using SELLATIX.Apps.Component.PairingIdSync.Services.WebViewNavigation;

namespace SELLATIX.Apps.Component.PairingIdSync.ViewModel
{
    public class HiSetupViewModel : BaseModel, INavigatedAware
    {
        /// <summary>
        /// Used only on the manual path with the BrandDisplayId.Orion brand, where it fills both
        /// model-id slots of the manual format strings.
        /// </summary>
        private const string AcousticDeviceModelId = "6144007";
        private const string AcousticDevicePlatform = "D11";
        private readonly ILogger<HiSetupViewModel> _logger;

        private readonly IActivityLoaderDialogService _activityLoaderDialogService;
        private readonly IUrlService _urlService;
        private readonly IWebViewNavigationService _webViewNavigationService;
        private readonly IConfigurationService _configurationService;
        private string _webViewSource;

        public string WebViewSource
        {
            get => _webViewSource;
            set => SetProperty(ref _webViewSource, value);
        }

        /// <summary>
        /// The getter builds a new AsyncCommand on every read; each one forwards the navigation
        /// parameter to the web view navigation service.
        /// </summary>
        public ICommand NavigatedCommand => new AsyncCommand<WebViewNavigationParameter >(
            async (WebViewNavigationParameter source) => { await OnNavigatedCommand(source); });

        public HiSetupViewModel(
             ILogger<HiSetupViewModel> logger,
             IActivityLoaderDialogService activityLoaderDialogService,
             IUrlService urlService,
             IWebViewNavigationService webViewNavigationService,
             IConfigurationService configurationService
        )
        {
            _logger = logger;
            _activityLoaderDialogService = activityLoaderDialogService;
            _urlService = urlService;
            _webViewNavigationService = webViewNavigationService;
            _configurationService = configurationService;
        }

        /// <summary>
        /// The loader shown in OnNavigatedTo is dismissed here, after the address is set; if
        /// fetching or building the address throws, OnNavigatedTo dismisses it instead.
        /// </summary>
        private async Task SetWebViewSourceAsync(HiSetUpFeature hiSetUpFeature)
        {
            // The suffix is added to this base by plain concatenation, so any separator must
            // already be in one of the two parts.
            var url = await _urlService.GetConfigurationUrl();
            url = await SetUpUrlAsync(url, hiSetUpFeature);
            _logger.LogInformation($"Got the web view source url {url}");
            WebViewSource = url;
            await _activityLoaderDialogService.DismissLoader();
        }

        /// <summary>
        /// Fitting and any value not listed here fall through to the fitting URL. Example:
        /// AdjustLoudness yields the base URL followed by Constants.HiAdjustLoudnessUrl, with no
        /// configuration reads.
        /// </summary>
        private async Task<string> SetUpUrlAsync(string webViewUrl, HiSetUpFeature hiSetUpFeature)
        {
            switch (hiSetUpFeature)
            {
                case HiSetUpFeature.AdjustLoudness:
                    return SetupAdjustLoudnessUrl(webViewUrl);
                case HiSetUpFeature.FineTuning:
                    return SetUpFineTuningUrl(webViewUrl);
                case HiSetUpFeature.RedoFitting:
                    return await SetupRedoFittingUrl(webViewUrl);
                case HiSetUpFeature.Fitting:
                default:
                    return await SetUpFittingUrl(webViewUrl);
            }
        }

        private string SetupAdjustLoudnessUrl(string webViewUrl)
        {
            webViewUrl += Constants.HiAdjustLoudnessUrl;
            _logger.LogInformation($"Adjust loudness URL created is {webViewUrl}");
            return webViewUrl;
        }

        private async Task<string> SetupRedoFittingUrl(string webViewUrl)
        {
            // Device info is read before the manual check, so it is fetched even when the manual
            // branch ignores it; SetUpFittingUrl reads it only in its non-manual branch.
            var hiDeviceInfo = await _configurationService.GetConfiguration<HiDeviceInfo>(ConfigurationKeys.HIDeviceInfo);

            var brand = Startup.BrandIdentifier;

            var isManual = await _configurationService.GetConfiguration<bool>(ConfigurationKeys.IsManual);
            // Both IsManual and the BrandDisplayId.Orion brand are required; manual setup on any
            // other brand still uses the device-info format.
            if (isManual && brand == BrandDisplayId.Orion)
            {
                // The fixed model id fills slots 0 and 1 of the manual format, and the platform
                // fills slot 2.
                string redoFittingUrlForManual = string.Format(Constants.HiRedoFittingManual, AcousticDeviceModelId, AcousticDeviceModelId, AcousticDevicePlatform);
                webViewUrl += redoFittingUrlForManual;
            }
            else
            {
                // If the stored device info or one of its sides is missing, the null-conditional
                // yields null and string.Format writes empty text for those slots.
                string redoFittingUrl = string.Format(Constants.HiRedoFitting, hiDeviceInfo?.Left?.ModelId, hiDeviceInfo?.Left?.ArcPairing, hiDeviceInfo?.Right?.ModelId, hiDeviceInfo?.Right?.ArcPairing, hiDeviceInfo?.Left?.PlatformId);
                webViewUrl += redoFittingUrl;
            }

            _logger.LogInformation($"Fitting URL created is {webViewUrl}");
            return webViewUrl;
        }

        private async Task<string> SetUpFittingUrl(string webViewUrl)
        {
            var isManual = await _configurationService.GetConfiguration<bool>(ConfigurationKeys.IsManual);

            string fittingUrl;
            if (isManual && Startup.BrandIdentifier == BrandDisplayId.Orion)
            {
                fittingUrl = string.Format(Constants.HiFittingUrlManual, AcousticDeviceModelId, AcousticDeviceModelId, AcousticDevicePlatform);
            }
            else
            {
                var hiDeviceInfo = await _configurationService.GetConfiguration<HiDeviceInfo>(ConfigurationKeys.HIDeviceInfo);
                // Slot order is left model id, left ArcPairing, right model id, right ArcPairing,
                // then the left side's platform id; no right platform id is passed. Missing device
                // info gives empty slots, as in the redo path.
                fittingUrl = string.Format(Constants.HiFittingUrl, hiDeviceInfo?.Left?.ModelId, hiDeviceInfo?.Left?.ArcPairing, hiDeviceInfo?.Right?.ModelId, hiDeviceInfo?.Right?.ArcPairing, hiDeviceInfo?.Left?.PlatformId);
            }

            webViewUrl += fittingUrl;
            _logger.LogInformation($"Fitting URL created is {webViewUrl}");
            return webViewUrl;
        }

        private string SetUpFineTuningUrl(string webViewUrl)
        {
            webViewUrl += Constants.HiFineTuningUrl;
            _logger.LogInformation($"Fine tuning URL created is {webViewUrl}");
            return webViewUrl;
        }

        private Task OnNavigatedCommand(WebViewNavigationParameter e)
        {
            return _webViewNavigationService.WebViewNavigatingTo(e);
        }

        /// <summary>
        /// Without a HiSetUpFeature parameter nothing happens: no loader is shown and WebViewSource
        /// keeps its value. Callers cannot await this async void method, so it returns at the first
        /// await while the loader and URL work carry on.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.TryGetValue("HiSetUpFeature", out HiSetUpFeature hiSetUpFeature))
            {
                await _activityLoaderDialogService.ShowLoader();
                try
                {
                    await SetWebViewSourceAsync(hiSetUpFeature);
                }
                catch (Exception ex)
                {
                    // The error is logged and the loader dismissed, and WebViewSource keeps its
                    // previous value.
                    _logger.LogError(ex, "Failed to set the web view source url");
                    await _activityLoaderDialogService.DismissLoader();
                }
            }
        }

        /// <summary>
        /// Reads the stored AccessToken string from configuration on each call; nothing is cached
        /// here.
        /// </summary>
        public async Task<string> GetAccessTokenAsync()
        {
            return await _configurationService.GetConfiguration<string>(ConfigurationKeys.AccessToken);
        }
    }
}
