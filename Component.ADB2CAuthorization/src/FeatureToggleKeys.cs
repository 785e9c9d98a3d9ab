/*
 * Names the feature toggles this component queries: two are fixed strings and two equal their own
 * field names through nameof.
 */
namespace Component.ADB2CAuthorization
{
    public static class FeatureToggleKeys
    {
        public static readonly string DeleteUserAccountFeature = "DeleteUserAccount";
        public static readonly string LogoutFeature = "Logout";
        public static readonly string LoginWithEmbeddedWebView = nameof(LoginWithEmbeddedWebView);
        public static readonly string DisableEnvSelection = nameof(DisableEnvSelection);
    }
}
