/*
 * Fixed link targets: three custom-scheme deep links that LicenseInfoViewModel assigns to
 * FenroRenUri by license state, a report link it extends with query parameters, and two app-store
 * addresses.
 */
namespace Component.HearingAsAService.Utils
{
    public static class DeepLinks
    {
        public static readonly string LicenseActiveDeepLink = "fenroren://RT_green";
        public static readonly string LicenseExpiringDeepLink = "fenroren://RT_yellow";
        public static readonly string LicenseExpiredDeepLink = "fenroren://RT_red";
        public static readonly string ReportLink = "fenroren://RT_troubleshoot";
        public static readonly string FenroRenAndroidAppUrl = "https://play.google.com/store/apps/details?id=com.example.partnerapp&hl=en_IN&gl=US";
        public static readonly string FenroRenIosAppUrl = "https://apps.apple.com/us/app/example-partner-app/id0000000000";

    }
}
