/*
 * Binding converter that turns a length into the centre Point of a square of that size.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;

namespace GamingCenter
{
    class LengthToCirCenterConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)

        {
            if (value != null)
            {
                // The value must be a boxed double or the cast throws; 200 gives Point(100, 100).
                double center = (double)value / 2.0;
                Point centerPoint = new Point(center, center);
                return centerPoint;
            }

            // A null value yields the integer 0, not a Point.
            return 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
