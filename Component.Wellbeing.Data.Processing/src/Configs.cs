/*
 * Constants for the upload path: backend host prefixes picked by environment, the endpoint path
 * appended after them, the token scope, a hearing-system feature name, and data-tracking event and
 * field names.
 */
namespace Component.Wellbeing.Data.Processing
{
    public static class Configs
    {
        public const string ProdBaseUrl = "api.production.example/";

        public const string StagingBaseUrl = "api.staging.example/";

        public const string FitbitDataEndPoint = "api/FitbitData";

        public const string Adb2cAuthenticationTokenProviderScope = "adb2c";

        public const string OvdTrainingHearingSystemFeature = "OvdTrainingHearingSystemFeature";

        public const string DataTrackingEventWellbeingData = "WellbeingData";

        public const string DataTrackingFieldWellbeingTrackingData = "WellbeingTrackingData";
    }
}
