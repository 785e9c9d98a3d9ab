using System;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Converters
{
    /// <summary>
    /// Converts between enum types that share numeric values but not type.
    /// </summary>
    internal static class StringToEnumConverter
    {
        /// <summary>
        /// Parses the text as a name, or a numeric string, of T1 and returns the T2 member with the
        /// same integer value. Enum.Parse throws on null or unknown text. The int cast throws
        /// unless T1's underlying type is int. Example: a T1 member with value 2 becomes T2's
        /// member 2, even if T2 has no member named that way.
        /// </summary>
        public static T2 ConvertDigitalAssistantEnumAsStringToFoundationEnum<T1, T2>(this string naturalFocusStrengthPreset)
        {
            // convert from string to enum of given type
            // and store its value as object
            object enumPropertyValue = Enum.Parse(typeof(T1), naturalFocusStrengthPreset);

            // convert from previously stored value to enum of the target type
            return (T2)Enum.ToObject(typeof(T2), (int)enumPropertyValue);
        }
    }
}
