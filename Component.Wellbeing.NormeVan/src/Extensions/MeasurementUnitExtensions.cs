/*
 * Converts between the six measurement units and their short display symbols, in both directions.
 * The two switches map the same pairs, so a unit turned into a symbol converts back to itself.
 */
using System;
using Component.Wellbeing.NormeVan.Helper;

namespace Component.Wellbeing.NormeVan.Extensions
{
    public static class MeasurementUnitExtensions
    {
        public static string ToSymbol(this MeasurementUnit measurementUnit)
        {
            switch (measurementUnit)
            {
                case MeasurementUnit.Kilograms:
                    return "kg";

                case MeasurementUnit.Centimeters:
                    return "cm";

                case MeasurementUnit.Kilometer:
                    return "km";

                case MeasurementUnit.Mile:
                    return "mi";

                case MeasurementUnit.Pounds:
                    return "lbs";

                case MeasurementUnit.FeetAndInches:
                    return "ft/in";

                default:
                    // Any other value, such as an integer cast to the enum without a defined
                    // member, throws.
                    throw new ArgumentOutOfRangeException(nameof(measurementUnit), measurementUnit, "Unknown Measurement Unit");
            }
        }

        public static MeasurementUnit ToMeasurementUnit(this string symbol)
        {
            // Matching is exact and case-sensitive: "KG", " kg" or null fall to the default case
            // and throw.
            switch (symbol)
            {
                case "kg":
                    return MeasurementUnit.Kilograms;

                case "cm":
                    return MeasurementUnit.Centimeters;

                case "km":
                    return MeasurementUnit.Kilometer;

                case "mi":
                    return MeasurementUnit.Mile;

                case "lbs":
                    return MeasurementUnit.Pounds;

                case "ft/in":
                    return MeasurementUnit.FeetAndInches;

                default:
                    throw new ArgumentOutOfRangeException(nameof(symbol), symbol, "Unknown symbol");
            }
        }
    }
}
