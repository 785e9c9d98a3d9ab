/*
 * Holds the fixed addresses and identifiers the component reads: backend base URLs and portal
 * configuration URLs for each environment, external host URLs, API path suffixes, a brand byte,
 * the token scope and three view paths. Startup registers views under the three view paths, and
 * EasyFitIntroductionPageViewModel passes the token scope when it asks for an access token. No
 * member here can be reassigned at run time.
 */
namespace SELLATIX.Apps.Component.PairingIdSync
{
    /// <summary>
    /// Config Class
    /// </summary>
    public static class Config
    {
        /// <summary>
        /// The six base URLs are get-only auto-properties, so each is assigned once when the class
        /// is first used. The expression-bodied members below return their literal on every read,
        /// which gives callers the same value.
        /// </summary>
        public static string ProductionBaseUrl { get; } = "https://backend-production.example";
        public static string StagingBaseUrl { get; } = "https://backend-stage.example";
        /// <summary>
        /// Study uses the same backend address as Staging, so selecting either environment reaches
        /// the same host.
        /// </summary>
        public static string StudyBaseUrl { get; } = "https://backend-stage.example";
        public static string TestingBaseUrl { get; } = "https://backend-qa.example";
        public static string DevelopmentBaseUrl { get; } = "https://backend-local.example";
        /// <summary>
        /// Mock shares its base URL with Development; only their configuration URLs differ.
        /// </summary>
        public static string MockBaseUrl { get; } = "https://backend-local.example";

        /// <summary>
        /// ProductionConfigurationUrl
        /// </summary>
        public static string ProductionConfigurationUrl => "https://portal-production.example";

        /// <summary>
        /// StagingConfigurationUrl
        /// </summary>
        public static string StagingConfigurationUrl => "https://portal-qa.example";

        /// <summary>
        /// StudyConfigurationUrl
        /// </summary>
        public static string StudyConfigurationUrl => "https://portal-study.example";

        /// <summary>
        /// TestingConfigurationUrl
        /// </summary>
        public static string TestingConfigurationUrl => "https://portal-qa.example";

        /// <summary>
        /// DevelopmentConfigurationUrl
        /// </summary>
        public static string DevelopmentConfigurationUrl => "https://portal-local.example";

        /// <summary>
        /// MockConfigurationUrl
        /// </summary>
        public static string MockConfigurationUrl => "https://portal-sim.example";

        /// <summary>
        /// ExternalHostUrl
        /// </summary>
        public static string ExternalHostUrl => "https://www.brand-home.example";

        /// <summary>
        /// ExternalHostUrlChina
        /// </summary>
        public static string ExternalHostUrlChina => "https://www.brand-home-cn.example";

        /// <summary>
        /// PairingIdUrl
        /// </summary>
        public static string PairingIdUrl => "/vibeapi/v1/user/device/arcpairing";

        /// <summary>
        /// HiDeviceInfoUrlEnd
        /// </summary>
        public const string HiDeviceInfoUrlEnd = "/vibeapi/v1/user/device";

        /// <summary>
        /// Vibe Brand Identifier.
        /// </summary>
        public const byte VibeBrandIdentifier = 15;

        /// <summary>
        /// Adb2c Authentication Token Provider Scope
        /// </summary>
        public const string Adb2cAuthenticationTokenProviderScope = "adb2c";

        /// <summary>
        /// DialogAndPopupViewPath
        /// </summary>
        public const string DialogAndPopupViewPath = "view/dialogue";

        /// <summary>
        /// ActivityLoaderViewPath
        /// </summary>
        public const string ActivityLoaderViewPath = "view/activityLoader";

        /// <summary>
        /// RestartHiInformationViewPath
        /// </summary>
        public const string RestartHiInformationViewPath = "view/restartHiInformationView";
    }
}
