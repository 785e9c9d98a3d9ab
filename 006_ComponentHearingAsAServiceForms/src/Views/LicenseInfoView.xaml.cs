using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Component.Contracts.Models;
using Component.HearingAsAService.Models;
using Component.HearingAsAService.Services;
using Component.HearingAsAService.Utils;
using Component.HearingAsAService.ViewModels;
using Microsoft.Extensions.Logging;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.HearingAsAService.Forms.Views
{
    [XamlFilePath("Views/LicenseInfoView.xaml")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LicenseInfoView : ContentView
    {
        private readonly ILogger<LicenseInfoView> _logger;
        private readonly ISettingPageService _settingPageService;

        /// <summary>
        /// The view model is bound as the BindingContext; every handler below acts only while it is
        /// still a LicenseInfoViewModel and does nothing otherwise.
        /// </summary>
        public LicenseInfoView(LicenseInfoViewModel licenseInfoViewModel, ISettingPageService settingPageService, ILogger<LicenseInfoView> logger)
        {
            _settingPageService = settingPageService;
            _logger = logger;
            licenseInfoViewModel.IsAndroid = Device.RuntimePlatform == "Android";
            BindingContext = licenseInfoViewModel;
            // IsAndroid is set and the view model bound before InitializeComponent, so XAML
            // bindings resolve against a ready context on first load.
            InitializeComponent();
        }

        public void Setup()
        {
            // Passes no navigation parameters, so the view model's OnNavigatedTo must accept null.
            if (BindingContext is LicenseInfoViewModel viewModel) viewModel.OnNavigatedTo((INavigationParameters)null);
        }

        [ExcludeFromCodeCoverage]
        private async void TapGestureTroubleshoot_OnTapped(object sender, EventArgs e)
        {
            if (BindingContext is LicenseInfoViewModel viewModel)
            {
                switch (viewModel.ErrorDefinition)
                {
                    case ErrorDefinition.BtDisabled:
                        if (Device.RuntimePlatform == "Android")
                            _settingPageService.OpenBluetoothSettingPage();
                        break;
                    case ErrorDefinition.NoCelIntResult:
                        if (Device.RuntimePlatform == "Android")
                            _settingPageService.OpenInternetSettingPage();
                        break;
                    case ErrorDefinition.NoCelWifiResult:
                    case ErrorDefinition.NoWifiResult:
                        await RedirectToDeeplink(viewModel);
                        break;
                }
            }
        }

        [ExcludeFromCodeCoverage]
        private async void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            var caBindingContext = BindingContext;
            if (caBindingContext is LicenseInfoViewModel viewModel)
            {
                // When the provider link cannot be opened, the store entry for the current
                // platform is opened instead; on a platform that is neither iOS nor Android the
                // tap does nothing.
                var retVal = await Launcher.CanOpenAsync(viewModel.FenroRenUri);
                if (retVal)
                {
                    await Launcher.OpenAsync(viewModel.FenroRenUri);
                }
                else
                {
                    if (Device.RuntimePlatform == "iOS")
                    {
                        await Launcher.OpenAsync(DeepLinks.FenroRenIosAppUrl);
                    }
                    else if (Device.RuntimePlatform == "Android")
                    {
                        await Launcher.OpenAsync(DeepLinks.FenroRenAndroidAppUrl);
                    }
                }
            }
        }

        [ExcludeFromCodeCoverage]
        private async Task RedirectToDeeplink(LicenseInfoViewModel viewModel)
        {
            var retVal = await Launcher.CanOpenAsync(viewModel.ReportLink);
            // Logged before the open attempt, so the link is recorded whether or not it can be
            // opened.
            _logger.LogInformation("Example Report link : " + viewModel.ReportLink);
            if (retVal)
            {
                await Launcher.OpenAsync(viewModel.ReportLink);
            }
            else
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    await Launcher.OpenAsync(DeepLinks.FenroRenIosAppUrl);
                }
                else if (Device.RuntimePlatform == "Android")
                {
                    await Launcher.OpenAsync(DeepLinks.FenroRenAndroidAppUrl);
                }
            }
        }
    }
}
