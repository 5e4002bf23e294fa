/*
 * A one-way WPF binding converter that turns a URI string into an image.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace GamingCenter.Helper
{
    internal class PathToBitmapImageConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-string value, a null, a malformed URI or a failed image construction all end
            // in the catch. It returns an empty image instead of letting the binding fail.
            try
            {
                return new BitmapImage(new Uri(((string)value)));
            }
            catch
            {
                return new BitmapImage();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
