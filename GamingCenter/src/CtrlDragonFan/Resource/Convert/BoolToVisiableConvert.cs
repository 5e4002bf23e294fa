/*
 * WPF value converter that shows an element only for a boxed true; false, null or any non-bool
 * value collapses it, so it takes no layout space.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace GamingCenter.CtrlDragonFan.Resource.Convert
{
    internal class BoolToVisiableConvert : IValueConverter
    {
        /// <summary>
        /// The target type, parameter and culture are ignored.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                if (value is bool)
                {
                    if ((bool)value)
                    {
                        return Visibility.Visible;
                    }
                }
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
