/*
 * Binding converter that shows a double as whole-number text.
 */
using System;
using System.Windows.Data;

namespace GamingCenter
{
    class ValueToTextConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                double val = (double)value;
                // The int cast truncates toward zero: 42.9 gives "42" and -0.5 gives "0".
                string text = ((int)val).ToString();
                return text;
            }

            // A null value shows as "0".
            return "0";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
