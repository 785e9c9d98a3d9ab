/*
 * Holds per-environment API base addresses and the two configuration keys that
 * AuthenticationHelper reads to build its Basic credentials; both keys share the same first
 * constructor argument.
 */
using Component.Contracts.Models;

namespace Component.HearingAsAService.Utils
{
    public static class ConfigurationConstant
    {
        public const string RtAppApiBaseUrlDev = "https://rtapp-api.cloudapi-dev.example";
        public const string RtAppApiBaseUrlStaging = "https://rtapp-api.cloudapi-staging.example";
        public const string RtAppApiBaseUrlProd = "https://rtapp-api.cloudapi.example";

        public static readonly ConfigurationKey<string> RtAppBasicAuthUsername = new ConfigurationKey<string>("HaaS", "RtAppBasicAuthUsername");
        public static readonly ConfigurationKey<string> RtAppBasicAuthPassword = new ConfigurationKey<string>("HaaS", "RtAppBasicAuthPassword");
    }
}
