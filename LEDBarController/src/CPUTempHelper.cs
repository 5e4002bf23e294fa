/*
 * Talks to a separate fan-control program. Commands go out as WM_CMD_EVENT window messages posted
 * to the window found by its title. The CPU temperature is read back from a string value under a
 * current-user registry key.
 */
using System;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace LEDBarController
{
    class CPUTempHelper
    {
        public enum WndMsgType
        {
            //temperature status update notification
            WM_SETTING_CHANGED_EVENT = 0x0471,
            //receiving command for LED control fan program
            WM_CMD_EVENT = 0x0472,
        }

        public enum CMDType
        {
            CMD_READ_CPU_TEMPERATURE_ON = 0x0038,
            /// <summary>
            /// Implicitly 0x0039, one above the on command.
            /// </summary>
            CMD_READ_CPU_TEMPERATURE_OFF
        }

        private static string Path = @"Software\DragonFan";
        private static string CpuTempKeyName = "CPUTemperature";

        [DllImport("User32.dll")]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("User32.dll")]
        extern static int PostMessage(IntPtr hWnd, int Msg, int wParam, int lParam);


        public static bool SendCommand(CMDType cmd)
        {
            IntPtr mWnd = IntPtr.Zero;
            // A null class name matches any class, so the lookup goes by window title alone.
            mWnd = FindWindow(null, "SilentFanController");
            if (!mWnd.Equals(IntPtr.Zero))
            {
                // PostMessage queues the message and returns without waiting. Its result is
                // ignored, so true means only that the window was found.
                PostMessage(mWnd, (int)WndMsgType.WM_CMD_EVENT, (int)cmd, 0);
                return true;
            }

            return false;
        }

        public static int ReadCpuTemp()
        {
            // An empty string from GetKeyValue makes Convert.ToInt32 throw FormatException, which
            // CPUTemp catches.
            return Convert.ToInt32(GetKeyValue(CpuTempKeyName));
        }

        private static string GetKeyValue(string keyName)
        {
            string value = string.Empty;

            using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(Path))
            {
                // A missing key gives null from OpenSubKey, and the method then returns
                // string.Empty.
                if (rk != null)
                {
                    try
                    {
                        // If the value is absent, GetValue returns null and ToString throws; the
                        // catch leaves value empty.
                        value = rk.GetValue(keyName).ToString();
                    }
                    catch
                    {

                    }

                }
            }
            return value;
        }



    }
}
