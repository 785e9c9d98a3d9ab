using System;
using System.Globalization;
using Xamarin.Forms;

namespace Component.Wellbeing.NormeVan.Forms.Converters
{
    /// <summary>
    /// A number as a star width, so two columns of 3* and 1* share the width 3:1.
    /// </summary>
    public class GridLengthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            new GridLength(System.Convert.ToDouble(value, CultureInfo.InvariantCulture), GridUnitType.Star);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
