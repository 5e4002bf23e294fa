/*
 * Returns the Windows shell's extra-large thumbnail for a file through the Windows API Code Pack
 * ShellFile. A null path yields an empty BitmapImage without a shell lookup.
 */
using Microsoft.WindowsAPICodePack.Shell;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GamingCenter.CtrlDaulMonitor.Resource.Helper
{
    class WinAPICodePackHelper
    {
        /// <summary>
        /// 取得系統preview圖,以xlarge作為參考指標
        /// </summary>
        /// <param name="path">檔案全路徑</param>
        /// <returns></returns>
        static public ImageSource GetFilePreviewImage(string path)
        {
            if (path == null)
                return new BitmapImage();

            ShellFile shellFile = ShellFile.FromFilePath(path);

            ImageSource result = shellFile.Thumbnail.ExtraLargeBitmapSource;

            return result;
        }

    }
}
