/*
 * Value converters for bindings: one negates a single bool, the other ANDs several.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace Component.HearingAsAService.Forms.Converters
{
    /// <summary>
    /// True for false and false for true.
    /// </summary>
    public class BooleanInverter : IValueConverter
    {
        /// <summary>
        /// Anything other than a boxed true, including null or a non-bool, counts as false and so
        /// converts to true.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);

        /// <summary>
        /// Negation is its own inverse, so converting back reuses Convert.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Convert(value, targetType, parameter, culture);
    }

    /// <summary>
    /// True when every value is true.
    /// </summary>
    public class LogicalAndConverter : IMultiValueConverter
    {
        /// <summary>
        /// All returns true for an empty array, and any null or non-bool value makes the result
        /// false.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) => values.All(value => value is bool b && b);

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
