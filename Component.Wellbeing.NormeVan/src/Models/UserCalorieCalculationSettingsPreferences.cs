/*
 * Plain holder for a user's height and weight in metric and imperial forms, each paired with a
 * MeasurementUnit selection.
 */
using Component.Wellbeing.NormeVan.Helper;

namespace Component.Wellbeing.NormeVan.Models
{
    public class UserCalorieCalculationSettingsPreferences
    {
        public double HeightInFeet { get; set; }
        public double HeightInInches { get; set; }
        public double HeightInCm { get; set; }
        public MeasurementUnit HeightUnit { get; set; }

        public double WeightInKg { get; set; }
        public double WeightInLbs { get; set; }
        public MeasurementUnit WeightUnit { get; set; }
    }
}
