/*
 * Defines distance, weight and height units, with implicit values 0 to 5, and their display
 * symbols. FeetAndInches has a combined symbol as well as separate feet and inch symbols.
 */
namespace Component.Wellbeing.NormeVan.Helper
{
    public enum MeasurementUnit
    {
        Kilometer,
        Mile,
        Kilograms,
        Pounds,
        Centimeters,
        FeetAndInches
    }

    public static class MeasurementUnitConstants
    {
        public const string KilogramsSymbol = "kg";

        public const string CentimetersSymbol = "cm";

        public const string MileSymbol = "mi";
        
        public const string KilometerSymbol = "km";

        public const string PoundsSymbol = "lbs";
        
        public const string FeetSymbol = "ft";
        
        public const string InchesSymbol = "in";

        public const string FeetAndInchesSymbol = "ft/in";
    }
}
