using System;
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GamingCenter.Helper
{
    class ImageProvider
    {
        /// <summary>
        /// The shell icon associated with the file (for a shortcut, the shortcut's icon). A file
        /// without one gives a blank 1x1 image, so callers can always freeze the result.
        /// </summary>
        public static ImageSource GetImage(string filePath)
        {
            try
            {
                using (Icon icon = Icon.ExtractAssociatedIcon(filePath))
                {
                    return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                }
            }
            catch (Exception)
            {
                return BitmapSource.Create(1, 1, 96, 96, PixelFormats.Bgra32, null, new byte[4], 4);
            }
        }
    }
}
