/*
 * WPF value converter that inverts BoolToVisiableConvert: a boxed false shows the element, while
 * true, null or any non-bool value collapses it.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace GamingCenter.CtrlDragonFan.Resource.Convert
{
    internal class BoolToVisibilityInverseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                if (value is bool)
                {
                    if (!(bool)value)
                    {
                        return Visibility.Visible;
                    }
                }
            }
            return Visibility.Collapsed;
        }

        /// <summary>
        /// Visible maps back to false; Collapsed, Hidden, null or any non-Visibility value maps to
        /// true.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                if (value is Visibility)
                {
                    if ((Visibility)value == Visibility.Visible)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
