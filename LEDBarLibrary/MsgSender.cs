// Part of LEDBarLibrary (see LEDBarMsg.cs): hands a command to the LED bar controller (005) by
// posting a window message to its window, found by title.
using System;
using System.Runtime.InteropServices;

namespace LEDBarLibrary
{
    public class MsgSender
    {
        private const string LEDBarControllerTitle = "PELRAVEL LED Bar Controller";

        [DllImport("User32.dll")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("User32.dll")]
        private static extern int PostMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        /// <summary>
        /// Posts msg with wParam (lParam 0) and does not wait. False when the controller is not running.
        /// </summary>
        public static bool Send(int msg, int wParam)
        {
            IntPtr hWnd = FindWindow(null, LEDBarControllerTitle);
            if (hWnd.Equals(IntPtr.Zero))
            {
                return false;
            }
            PostMessage(hWnd, msg, wParam, 0);
            return true;
        }
    }
}
