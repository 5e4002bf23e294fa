using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.WindowsAPICodePack.Shell;

namespace GamingCenter.Helper
{
    class ImageProvider
    {
        /// <summary>
        /// The file's shell thumbnail, as the theme previews take it. A file without one gives a
        /// blank 1x1 image, so callers can always freeze the result.
        /// </summary>
        public static ImageSource GetImage(string filePath)
        {
            try
            {
                return ShellFile.FromFilePath(filePath).Thumbnail.ExtraLargeBitmapSource;
            }
            catch (Exception)
            {
                return BitmapSource.Create(1, 1, 96, 96, PixelFormats.Bgra32, null, new byte[4], 4);
            }
        }
    }
}
