/*
 * Holds two feature name strings whose values are identical to their field names.
 */
namespace Component.Wellbeing.NormeVan.Helper
{
    public static class WellbeingFeatureConstants
    {
        public static readonly string DataReadoutProgressAvailable = "DataReadoutProgressAvailable";
        public static readonly string DistanceAndCalorieTrackingAvailable = "DistanceAndCalorieTrackingAvailable";
    }
}
