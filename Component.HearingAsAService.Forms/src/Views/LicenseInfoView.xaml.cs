/*
 * Shows license status from a LicenseInfoViewModel and turns taps into platform actions. The
 * constructor prepares the view model and binds it, and Setup runs the view model's navigation
 * hook. The troubleshoot tap picks an action from the view model's ErrorDefinition: on Android it
 * opens Bluetooth or internet settings, and for backend or update errors it follows the report
 * link. The other tap opens the provider link. Both link paths test the link with the launcher
 * first and otherwise open a platform-specific DeepLinks URL.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Component.Contracts.Models;
using Component.HearingAsAService.Models;
using Component.HearingAsAService.Services;
using Component.HearingAsAService.Utils;
using Component.HearingAsAService.ViewModels;
using Microsoft.Extensions.Logging;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.HearingAsAService.Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LicenseInfoView : ContentView
    {
        private readonly ILogger<LicenseInfoView> _logger;
        private readonly ISettingPageService _settingPageService;
        private readonly ILauncher _launcher;

        public LicenseInfoView(LicenseInfoViewModel licenseInfoViewModel, ISettingPageService settingPageService, ILauncher launcher, ILogger<LicenseInfoView> logger)
        {
            _settingPageService = settingPageService;
            _launcher = launcher;
            _logger = logger;
            // The platform flag is set before the view model becomes the binding context, so
            // bindings read the right value on their first evaluation.
            licenseInfoViewModel.IsAndroid = Device.RuntimePlatform == "Android";
            BindingContext = licenseInfoViewModel;
            // Runs after BindingContext is assigned, so the bindings created from XAML resolve
            // against the view model as soon as they exist.
            InitializeComponent();
        }

        public void Setup()
        {
            // Passes null navigation parameters, so the view model's OnNavigatedTo has to accept
            // null; if the binding context is not a LicenseInfoViewModel, nothing happens.
            if (BindingContext is LicenseInfoViewModel viewModel) viewModel.OnNavigatedTo((INavigationParameters)null);
        }

        [ExcludeFromCodeCoverage]
        private async void TapGestureTroubleshoot_OnTapped(object sender, EventArgs e)
        {
            if (BindingContext is LicenseInfoViewModel viewModel)
            {
                // ErrorDefinition values not listed here do nothing, and the two settings cases do
                // nothing on iOS.
                switch (viewModel.ErrorDefinition)
                {
                    case ErrorDefinition.BluetoothOff:
                        if (Device.RuntimePlatform == "Android")
                            _settingPageService.OpenBluetoothSettingPage();
                        break;
                    case ErrorDefinition.InternetOff:
                        if (Device.RuntimePlatform == "Android")
                            _settingPageService.OpenInternetSettingPage();
                        break;
                    case ErrorDefinition.BackendNotReachable:
                    case ErrorDefinition.HearingAidCouldNotBeUpdated:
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
                // When there is no provider link or it cannot be opened, the store entry for the
                // current platform is opened instead; on a platform that is neither iOS nor
                // Android the tap does nothing.
                var retVal = viewModel.FenroRenUri != null && await _launcher.CanOpenAsync(viewModel.FenroRenUri);
                if (retVal)
                {
                    await _launcher.OpenAsync(viewModel.FenroRenUri);
                }
                else
                {
                    if (Device.RuntimePlatform == "iOS")
                    {
                        await _launcher.OpenAsync(DeepLinks.FenroRenIosAppUrl);
                    }
                    else if (Device.RuntimePlatform == "Android")
                    {
                        await _launcher.OpenAsync(DeepLinks.FenroRenAndroidAppUrl);
                    }
                }
            }
        }

        /// <summary>
        /// Shared by the two report-related error cases, and uses the same fallback as the
        /// provider-link tap.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private async Task RedirectToDeeplink(LicenseInfoViewModel viewModel)
        {
            // The null check short-circuits, so a missing ReportLink goes straight to the fallback
            // without calling CanOpenAsync.
            var retVal = viewModel.ReportLink != null && await _launcher.CanOpenAsync(viewModel.ReportLink);
            // Logged before opening, so the attempted link is recorded whichever branch runs; a
            // null link logs just the prefix.
            _logger.LogInformation("Example Report link : " + viewModel.ReportLink);
            if (retVal)
            {
                await _launcher.OpenAsync(viewModel.ReportLink);
            }
            else
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    await _launcher.OpenAsync(DeepLinks.FenroRenIosAppUrl);
                }
                else if (Device.RuntimePlatform == "Android")
                {
                    await _launcher.OpenAsync(DeepLinks.FenroRenAndroidAppUrl);
                }
            }
        }
    }
}
