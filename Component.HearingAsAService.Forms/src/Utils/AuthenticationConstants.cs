// Stands in for the credentials of the licence backend, which are not in the repository: the app
// sends empty ones, and the licence server's stand-in refuses every call.
namespace Component.HearingAsAService.Forms.Utils
{
    public static class AuthenticationConstants
    {
        public const string BasicAuthUsername = "";

        public const string BasicAuthPassword = "";
    }
}
