// Part of LEDBarLibrary (see LEDBarMsg.cs): the Windows terminal services calls that tell a window
// about console session changes.
using System;
using System.Runtime.InteropServices;

namespace LEDBarLibrary
{
    public class WtsAPI
    {
        /// <summary>
        /// Sent to a registered window; wParam 1 console connect, 2 console disconnect.
        /// </summary>
        public const int WM_WTSSESSION_CHANGE = 0x02B1;

        [DllImport("wtsapi32.dll")]
        public static extern bool WTSRegisterSessionNotification(IntPtr hWnd, int dwFlags);

        [DllImport("wtsapi32.dll")]
        public static extern bool WTSUnRegisterSessionNotification(IntPtr hWnd);
    }
}
