/*
 * Declares the user32 window functions and flag constants used to find a window by title and
 * change its z-order.
 */
using System;
using System.Runtime.InteropServices;

namespace GamingCenter.Helper
{
    class Win32API
    {
        /// <summary>
        /// Passing null as the class name matches by window title alone. The result is IntPtr.Zero
        /// when no window matches.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("User32.dll")]
        public static extern int SetWindowPos(int hWnd, int hWndInsertAfter, int x, int y, int Width, int Height, int flags);

        [DllImport("User32.dll")]
        public static extern int PostMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        /// <summary>
        /// SetWindowPos flags are combined with bitwise OR. NOSIZE and NOMOVE make it ignore the
        /// size and position arguments.
        /// </summary>
        public const int SWP_NOSIZE = 0x0001;
        public const int SWP_NOMOVE = 0x0002;
        public const int SWP_SHOWWINDOW = 0x0040;
        public const int WS_EX_TOPMOST = 0x00000008;
        public const int HWND_BOTTOM = 1;
        public const int HWND_TOP = 0;
        public const int ShowWindowMsg = 0x1290;
    }
}
