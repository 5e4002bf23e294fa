/*
 * Finds the background controller's top-level window by its title and either posts it a
 * settings-changed message or only reports whether the window exists; both methods search by title
 * alone and pass no class name.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Management;

namespace DragonFanController.Communication
{
    internal class MsgSender
    {
        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("User32.dll", EntryPoint = "PostMessage")]
        private static extern int PostMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        // 在切换风扇模式后通知后台控制程序
        public static bool PostMsgToWindow(DragonFanController.Fan.FanEnum.FanMode mode, int value)
        {
            IntPtr ptr = FindWindow(null, DragonFanConfig.ControllerName);
            // A zero handle means no window with that title is open, so nothing is posted and the
            // caller gets false.
            if (!ptr.Equals(IntPtr.Zero))
            {
                // wparam用来传递模式，lparam用来传递风扇值
                PostMessage(ptr, (int)( DragonFanController.Fan.FanEnum.WndMsgType.WM_SETTING_CHANGED_EVENT), (int)mode, value);
                // PostMessage queues the message without waiting and its result is not checked, so
                // true only means the window was found.
                return true;
            }
            return false;
        }

        // 检测后台控制程序窗口是否存在
        public static bool FindControllerWindow()
        {
            IntPtr ptr = FindWindow(null, DragonFanConfig.ControllerName);
            if (!ptr.Equals(IntPtr.Zero))
            {
                return true;
            }
            return false;
        }

    }
}
