/*
 * Backs the welcome popup: it exposes localized texts, branding colors and a content view resolved
 * from ContentPath. Discover opens the feature popup only while a flag shows none is open, the
 * shared popup navigation's Popped event clears that flag, and Skip removes the top popup.
 */
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Input;
using Component.Contracts;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Events;
using Xamarin.Forms;
using Color = System.Drawing.Color;
using Command = Xamarin.Forms.Command;
using View = Xamarin.Forms.View;

namespace Component.Onboarding.ViewModels
{
    public class WelcomePageShellViewModel : BaseViewModel
    {
        private readonly IViewRepository _viewRepository;
        private readonly IPopupNavigationService _popupNavigationService;
        private readonly ILocalizationService _localizationService;
        /// <summary>
        /// Starts as the welcome shell's own path; OnboardingService replaces it with the
        /// registered welcome page.
        /// </summary>
        private string _contentPath = "/onboarding/welcome";
        private bool popupOpen;
        private readonly IPopupNavigation _popupNavigation;

        public WelcomePageShellViewModel(IViewRepository viewRepository,
            IPopupNavigationService popupNavigationService,
            IColorRepository colorRepository,
            ILocalizationService localizationService,
            IPopupNavigation popupNavigation)
        {
            _viewRepository = viewRepository;
            _localizationService = localizationService;
            _popupNavigationService = popupNavigationService;
            DiscoverCommand = new Command(async () =>
            {
                await ShowPopup();
            });
            SkipCommand = new Command(async () => await _popupNavigationService.RemovePopupAsync());
            SetColorsFromBranding(colorRepository);
            _popupNavigation = popupNavigation;
            // Removing before adding keeps this instance's handler subscribed at most once.
            _popupNavigation.Popped -= _popupNavigation_Popped;
            _popupNavigation.Popped += _popupNavigation_Popped;
        }

        private void _popupNavigation_Popped(object sender, PopupNavigationEventArgs e)
        {
            // Any popup being popped clears the flag, not only the feature popup.
            popupOpen = false;
        }

        public string HeaderText
        {
            get => _localizationService.GetLocalizedString("Onboarding_Introduction");
        }

        public string DiscoverButtonText
        {
            get => _localizationService.GetLocalizedString("Onboarding_Discover");
        }

        public string SkipButtonText
        {
            get => _localizationService.GetLocalizedString("Onboarding_Skip");
        }

        private void SetColorsFromBranding(IColorRepository colorRepository)
        {
            MainAccentColor = colorRepository.Retrieve(ColorKeys.AccentColor).Result;
            // Read once with blocking calls; later repository changes are not reflected.
            BackgroundColor = colorRepository.Retrieve(ColorKeys.BackgroundColor).Result;
        }

        private async Task ShowPopup()
        {
            // Stops repeated taps from pushing the feature popup again before a pop resets the
            // flag.
            if (!popupOpen)
            {
                popupOpen = true;
                await _popupNavigationService.ShowPopupAsync("/onboarding/feature");
            }
        }

        public Color BackgroundColor { get; set; }

        public Color MainAccentColor { get; set; }

        public ICommand SkipCommand { get; set; }

        public ICommand DiscoverCommand { get; set; }

        public string ContentPath
        {
            get => _contentPath;
            set
            {
                SetValue(ref _contentPath, value);
                // Content is derived from ContentPath, so bindings are told to reread it whenever
                // the path changes.
                NotifyPropertyChanged(nameof(Content));
            }
        }

        public View Content
        {
            // Retrieved anew on every read, blocking on the repository task.
            get => _viewRepository.Retrieve<ContentView>(ContentPath).Result;
        }
    }
}
