using System;
using System.Runtime.InteropServices;

namespace ScenaMax
{
    public static class User32APIs
    {
        /// <summary>
        /// IntPtr.Zero gives the DC of the whole screen.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);
    }
}
