/*
 * Declares two user32 window functions and constants for the flags and z-order position used with
 * SetWindowPos. SWP_NOSIZE and SWP_NOMOVE can be combined with OR so that only the z-order
 * changes. HWND_BOTTOM as hWndInsertAfter sends the window to the bottom.
 */
using System;
using System.Runtime.InteropServices;

namespace GamingCenter.Helper
{
    class Win32API
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("User32.dll")]
        public static extern int SetWindowPos(int hWnd, int hWndInsertAfter, int x, int y, int Width, int Height, int flags);

        public const int SWP_NOSIZE = 0x0001;
        public const int SWP_NOMOVE = 0x0002;
        public const int WS_EX_TOPMOST = 0x00000008;
        public const int HWND_BOTTOM = 1;
    }
}
