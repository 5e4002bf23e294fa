/*
 * Converts a path string into a BitmapImage for one-way bindings. Any failure returns an empty
 * image instead of throwing.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace GamingCenter.Helper
{
    class PathToBitmapImageConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Needs an absolute URI. A relative path, null, or a value that is not a string
                // throws, and the catch returns an empty image.
                return new BitmapImage(new Uri((string)value));
            }
            catch
            {
                return new BitmapImage();
            }
        }

        /// <summary>
        /// Throws on any call, so only one-way bindings can use this converter.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
