using System;
using System.Globalization;
using Xamarin.Forms;

namespace Component.Wellbeing.NormeVan.Forms.Converters
{
    /// <summary>
    /// True for false and false for true, both ways.
    /// </summary>
    public class InvertBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool flag && flag);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Convert(value, targetType, parameter, culture);
    }
}
