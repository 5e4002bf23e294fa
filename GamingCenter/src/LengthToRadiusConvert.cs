/*
 * Binding converter that halves a length and subtracts an offset taken from the converter
 * parameter, giving a radius inset from the edge.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;

namespace GamingCenter
{
    class LengthToRadiusConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)

        {
            // Needs both a value and a non-empty string parameter; otherwise 0 is returned.
            if (value != null && !String.IsNullOrEmpty((string)parameter))
            {
                double val1 = (double)value;
                // Double.Parse uses the current thread culture, not the culture argument.
                double val2 = Double.Parse((string)parameter);

                // Value 200 with parameter "10" gives 90.
                double x = val1 / 2.0 - val2;
                return x;
            }

            return 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
