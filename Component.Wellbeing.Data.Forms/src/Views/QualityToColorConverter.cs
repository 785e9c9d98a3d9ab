/*
 * Turns a QualityIndicator into a hex color string for Xamarin.Forms bindings: High is green,
 * Medium olive, Low maroon, and anything else gray. Use it only in one-way bindings, since
 * ConvertBack throws.
 */
using System;
using System.Globalization;
using Component.Wellbeing.Contracts.Models;

using Xamarin.Forms;

namespace Component.Wellbeing.Data.Forms.Views {
    public class QualityToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing requires a boxed QualityIndicator, so a null value throws here.
            var val = (QualityIndicator)value;
            switch (val) {
                case QualityIndicator.High:
                    return "#008000"; // GREEN
                case QualityIndicator.Medium:
                    return "#808000"; // OLIVE
                case QualityIndicator.Low:
                    return "#800000"; // MAROON
                // Unknown shares the default, so missing and unrecognised ratings look identical.
                case QualityIndicator.Unknown:
                // This also catches numeric values outside the named members, so they render gray.
                default:
                    return "#808080"; // GRAY
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
