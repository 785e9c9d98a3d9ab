/*
 * Holds view paths, tracking names and an error code for the B2C component, plus a brand name read
 * once from the service container. On first access, BrandName resolves
 * IActiveBrandIdentifierProvider from Startup.ServiceProvider and caches its string, so
 * Startup.Configure must have run first, and later brand changes are not seen. The brand-specific
 * view paths are recomputed on each read by putting that brand between the shared prefix and a
 * page suffix.
 */
using Component.ADB2CAuthorization.Service;
using Microsoft.Extensions.DependencyInjection;

namespace Component.ADB2CAuthorization
{
    public static class Constants
    {
        private static string _brandName;
        public const string DialogAndPopupViewPath = "Component.ADB2CAuthorization/view/dialogue";
        public const string ActivityIndicatorPopupViewPath = "Component.ADB2CAuthorization/view/ActivityIndicatorPopupViewPath";
        public const string OnboardingResgistrationKey = "ZAdb2c";
        public const string Adb2cAuthenticationTokenProviderScope = "adb2c";
        public const string LogoutPageViewPath = "Component.ADB2CAuthorization/view/logout";
        public const string LogoutPopupViewPath = "Component.ADB2CAuthorization/view/logoutpopuppage";
        public const string DataTrackingEventWellbeingLogin = "WellbeingLogin";
        public const string DataTrackingFieldSignUpButtonClicked = "SignUpButtonClicked";
        public const string DataTrackingFieldContinueAsGuestButtonClicked = "ContinueAsGuestButtonClicked";
        public const string DataTrackingFieldSignUpSuccessful = "SignUpSuccessful";
        public const string  AccountManagementPageViewPath = "Component.ADB2CAuthorization/view/AccountManagementPage";
        public const string DataTrackingEventUserAccountDeletion = "UserAccountDeletion";
        public const string AccountNotExistsExceptionCode = "AADB2C90128";

        public static string BrandName
        {
            get
            {
                // Only a null field triggers the lookup, so the provider is queried once per
                // process once a name is stored.
                if(_brandName == null)
                {
                    _brandName = Startup.ServiceProvider.GetService<IActiveBrandIdentifierProvider>()
                        .GetActiveBrand().ToString();
                }
                return _brandName;
            }
        }

        private static string CreateViewPath(string viewPathEnd)
        {
            // For example, brand X with suffix nointernet gives
            // Component.ADB2CAuthorization/view/X/nointernet.
            return "Component.ADB2CAuthorization/view/" + BrandName + "/" + viewPathEnd;
        }

        /// <summary>
        /// The brand name Other maps to the shared B2C introduction path; every other brand gets
        /// its own brand-specific introduction path.
        /// </summary>
        public static string IntroductionPageViewPath => BrandName == "Other" ? Adb2cIntroductionPageViewpath : CreateViewPath("introduction");
        public static string NoInternetPageViewPath => CreateViewPath("nointernet");
        public static string NorriVioIntroductionViewPath => CreateViewPath("introductionview");
        /// <summary>
        /// A static readonly field is initialized during type initialization, before any property
        /// above can read it.
        /// </summary>
        public static readonly string Adb2cIntroductionPageViewpath = "Component.ADB2CAuthorization/view/Adb2CIntroductionPage";
    }
}
