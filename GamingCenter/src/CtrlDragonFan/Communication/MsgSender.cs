/*
 * Finds a top-level window titled "SilentFanController" and posts it message 1137, with the fan
 * mode as wParam and a value as lParam. FindControllerWindow only checks that such a window
 * exists.
 */
using System;
using System.Runtime.InteropServices;
using GamingCenter.CtrlDragonFan.Fan;

namespace GamingCenter.CtrlDragonFan.Communication
{
    public class MsgSender
    {
        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        private static extern IntPtr FindWindow(
        string lpClassName,  // 窗口类名  
        string lpWindowName  // 窗口名
        );
        //三个参数，分别是指窗口句柄，消息常量，以及两个附加信息（一般没什么用都可以是0）。  

        [DllImport("User32.dll", EntryPoint = "PostMessage")]
        private static extern int PostMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        public static bool PostMsgToWindow(FanEnum.FanMode mode, int value)
        {
            IntPtr ptr = FindWindow(null, "SilentFanController");
            if (!ptr.Equals(IntPtr.Zero))
            {
                // PostMessage queues the message without waiting, and its result is not checked,
                // so true only means the window was found.
                PostMessage(ptr, 1137, (int)mode, value);
                return true;
            }
            return false;
        }

        public static bool FindControllerWindow()
        {
            IntPtr ptr = FindWindow(null, "SilentFanController");
            if (!ptr.Equals(IntPtr.Zero))
            {
                return true;
            }
            return false;
        }
    }
}
