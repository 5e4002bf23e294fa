// Stand-in for the Windows API Code Pack shell library (not served here): a file's thumbnail is
// its associated shell icon.
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace Microsoft.WindowsAPICodePack.Shell
{
    /// <summary>
    /// The extra-large thumbnail is the file's associated icon, unlike the Code Pack, which gives
    /// the shell's own thumbnail.
    /// </summary>
    public class ShellFile
    {
        private ShellFile(string path)
        {
            Thumbnail = new ShellThumbnail(path);
        }

        public ShellThumbnail Thumbnail { get; private set; }

        public static ShellFile FromFilePath(string path)
        {
            return new ShellFile(path);
        }
    }

    public class ShellThumbnail
    {
        private readonly string path;

        internal ShellThumbnail(string path)
        {
            this.path = path;
        }

        public BitmapSource ExtraLargeBitmapSource
        {
            get
            {
                using (Icon icon = Icon.ExtractAssociatedIcon(path))
                {
                    BitmapSource source = Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                    source.Freeze();
                    return source;
                }
            }
        }
    }
}
