/*
 * Turns software overclocking on or off by posting a command message to a window found by its
 * title. Turning it on first launches the gaming app with -vr when no window with the app's title
 * is open. PostMessage only queues the message, and its result is not checked here.
 */
using GamingCenter.CtrlVGA_OC;
using GamingCenter.Helper;
using System;


namespace GamingCenter.CtrlEZSWAP.Features.OverClocking
{
    public class Utility
    {
        /// <summary>
        /// The chosen value is sent as wParam with message CmdMessageID; lParam is always 0.
        /// </summary>
        public enum CmdType
        {
            None = 0,
            /// <summary>
            /// 切換設定面板開啟/關閉
            /// </summary>
            ToggleSetting = 0x1A,
            /// <summary>
            /// 應用設定值
            /// </summary>
            ApplySetting = 0x1B,
            OC_TurnOn = 0x1C,//28,
            OC_TurnOff = 0x1D//29
            
        }
        /// <summary>
        /// command interface message
        /// </summary>
        public const int CmdMessageID = 0x6AF;
        public static void SetSWOCOnOff(bool OnOff)
        {
            
            // The handle is looked up once, before any launch below, and the same handle is used
            // for both on and off.
            IntPtr ocHandle = Win32API.FindWindow(null, "PELRAVELOverClockingController");

            if (OnOff==true)
            {

                if (Win32API.FindWindow(null, "PELRAVEL Gaming APP").Equals(IntPtr.Zero))
                {
                    
                    // Launch and PostMessage run back to back without waiting for the launched
                    // app's window to appear.
                    ProcessHelper.LaunchWithArgForOC(VGAOCSetting.GamingAppPath, "-vr");
                }

                Win32API.PostMessage(ocHandle, CmdMessageID,
                        (int)CmdType.OC_TurnOn, 0);
                    
            }

            else if (OnOff == false)
            {
                Win32API.PostMessage(ocHandle, CmdMessageID,
                        (int)CmdType.OC_TurnOff, 0);
            };
            
        }
    }
}
