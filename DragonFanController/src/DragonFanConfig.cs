/*
 * Holds app-wide settings: the controller window title, the per-user registry subkey and the
 * models that have a software OC button. It also marks first-run setup in the registry and reads
 * the OC button state by direct port I/O through PortIO.Inpout.
 */
using System;
using System.Collections.Generic;

namespace DragonFanController
{
    /// <summary>
    /// 本软件其他配置类
    /// </summary>
    public class DragonFanConfig
    {
        // 应用是否具备OC按键； 应用目前只有Stealth的机型有软件OC按键，后续可以根据机型继续加，然后需要验证
        public static List<string> OCButtonModelList = new List<string>()
        {
            "B106"
        };

        public static string ControllerName = "SilentFanController";// 后台控制程序
        public static readonly string SilentFanSubKeyName = @"Software\DragonFan";// 注册表子项名
        private static string InitializeKeyName = "Initialized";

        // 第一次使用写入默认配置
        public static bool SetInitialRegistry()
        {
            bool state = false;
            // Makes sure the subkey exists, then writes Initialized = 1; the result reflects only
            // that write, not whether the key was newly created.
            Utility.RegistryUtil.CreatRegistryKey(SilentFanSubKeyName);
            if (Utility.RegistryUtil.SetKeyValue(SilentFanSubKeyName, InitializeKeyName, 1))
            {
                state = true;
            }
            return state;
        }

        public static bool CheckOCButtonState()
        {
            short data = 0;
            // Writes a fixed byte sequence to ports 0x4E and 0x4F, then writes 0xE0 to 0x4E and
            // reads one byte from 0x4F; no write or read result is checked, so a failed read
            // leaves data at 0.
            PortIO.Inpout.Write(0x4E, 0x87);
            PortIO.Inpout.Write(0x4E, 0x87);
            PortIO.Inpout.Write(0x4E, 0x07);
            PortIO.Inpout.Write(0x4F, 0x07);

            PortIO.Inpout.Write(0x4E, 0xF0);
            PortIO.Inpout.Write(0x4F, 0x04);

            PortIO.Inpout.Write(0x4E, 0xE0);
            PortIO.Inpout.Read(0x4F, out data);

            // Only 0xfb counts as pressed; 0xff and any other value, including 0 from a failed
            // read, give false.
            if (data == 0xff)
            {
                return false;
            }
            else if (data == 0xfb)
            {
                return true; // OC按钮是按下的
            }
            else
                return false;
        }

        // 检测文件型号是否是具备OC按键的的机型
        public static bool CheckHaveOCButtonModel(string model)
        {
            // Exact, case-sensitive match against OCButtonModelList; an empty or unlisted model
            // gives false.
            foreach (string str in OCButtonModelList)
            {
                if (str.Equals(model))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
