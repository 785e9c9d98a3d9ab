/*
 * Decides whether the user counts as a guest and shows the guest mode popup. Guest mode holds only
 * when the branding feature requirements demand a login and no sign-in date has been stored.
 */
using Component.Contracts;
using Component.Wellbeing.NormeVan.Interfaces;
using Component.Wellbeing.NormeVan.ViewModel;
using Component.Wellbeing.Abstractions.Models;
using Component.Wellbeing.Contracts;
using System;
using System.Threading.Tasks;

namespace Component.Wellbeing.NormeVan.Services
{
    public class GuestModeService : IGuestModeService
    {
        private readonly IConfigurationService _configurationService;
        private readonly GuestModePopupViewModel _guestModePopupViewModel;
        private readonly IWellbeingFeatureRequirementsService _wellbeingFeatureRequirementsService;
        private readonly IPopupNavigationService _popupNavigationService;

        public GuestModeService(IConfigurationService configurationService,
        IPopupNavigationService popupNavigationService,
                GuestModePopupViewModel guestModePopupViewModel, IWellbeingFeatureRequirementsService wellbeingFeatureRequirementsService)
        {
            _configurationService = configurationService;
            _popupNavigationService = popupNavigationService;
            _guestModePopupViewModel = guestModePopupViewModel;
            _wellbeingFeatureRequirementsService = wellbeingFeatureRequirementsService;

        }

        public async Task<bool> IsInGuestMode()
        {
            // GetWellbeingFeatureRequirements throws when the branding metadata is missing, so in
            // that case this method fails instead of returning false.
            var wellbeingFeatureRequirements = await _wellbeingFeatureRequirementsService.GetWellbeingFeatureRequirements();

            DateTime latestSignIn = await _configurationService.GetConfiguration<DateTime>(Contracts.ConfigurationKeys.Adb2CUserSignedInDate);
            // Any sign-in date other than default(DateTime) counts as logged in; the default value
            // means no sign-in was recorded.
            bool isLoggedIn = latestSignIn != default;
            return wellbeingFeatureRequirements.LoginRequired && !isLoggedIn;
        }

        public async Task ShowGuestModePopup()
        {
            // Passes the single injected popup view model, so every time the popup is shown it
            // reuses the same view model instance.
            await _popupNavigationService.ShowPopupAsync(NavigationPaths.GuestModePopup, _guestModePopupViewModel);
        }
    }
}
