/*
 * Reads machine identity from a fixed HKEY_LOCAL_MACHINE subkey, and reads, creates and writes
 * application settings under a given HKEY_CURRENT_USER subkey. Every read returns an empty string
 * when the key or value is missing, because GetValue then yields null and the resulting ToString
 * exception is caught. SetKeyValue stores an int and GetKeyValue returns it as decimal text, which
 * is how FanControl round-trips the fan mode.
 */
using System;
using System.Management;
using Microsoft.Win32;



namespace DragonFanController.Utility
{
    /// <summary>
    /// 注册表帮助类
    /// </summary>
    public class RegistryUtil
    {
        /// <summary>
        /// Machine-wide source of the model and CPU names, opened read-only by the getters below.
        /// </summary>
        private static string SubKeyName = @"Software\PELRAVEL\WMIHookBtnFn";
        private static string ModeNameKeyValue = "ModelName";
        private static string CPUNameKeyValue = "CpuName";

        /// <summary>
        /// 查询注册表获取机型名
        /// </summary>
        /// <param name="keyValueStr"></param>
        /// <returns></returns>
        public static bool TryGetModelName(out string keyValueStr)
        {
            // Returns false when the key is missing, the value is missing or the value is an empty
            // string; keyValueStr is then empty.
            bool getValueresult = true;
            keyValueStr = String.Empty;
            using (RegistryKey rlm = Registry.LocalMachine.OpenSubKey(SubKeyName))
            {
                if (rlm != null)
                {
                    try
                    {
                        keyValueStr = rlm.GetValue(ModeNameKeyValue).ToString();
                    }
                    catch
                    {
                        getValueresult = false;
                    }
                }
            }
            // This check also covers a missing key, where the try block never runs and the flag
            // would otherwise stay true.
            if (keyValueStr == string.Empty)
            {
                getValueresult = false;
            }

            return getValueresult;
        }
        /// <summary>
        /// 查询注册表获取机型名
        /// </summary>
        /// <returns></returns>
        public static string GetModelName()
        {
            // Same lookup as TryGetModelName without the success flag; an empty result means
            // missing or unreadable.
            string result = string.Empty;
            using (RegistryKey rlm = Registry.LocalMachine.OpenSubKey(SubKeyName))
            {
                if (rlm != null)
                {
                    try
                    {
                        result = rlm.GetValue(ModeNameKeyValue).ToString();
                    }
                    catch
                    {
                        result = string.Empty;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 查询注册表获取CPU型号
        /// </summary>
        /// <returns></returns>
        public static string GetCpuName()
        {
            // Reads CpuName from the same subkey; this is the value CheckSupport matches against
            // CPUDataList.
            string result = string.Empty;
            using (RegistryKey rlm = Registry.LocalMachine.OpenSubKey(SubKeyName))
            {
                if (rlm != null)
                {
                    try
                    {
                        result = rlm.GetValue(CPUNameKeyValue).ToString();
                    }
                    catch
                    {
                        result = string.Empty;
                    }
                }
            }
            return result;
        }

        // 获取注册表项值
        public static string GetKeyValue(string subKeyName, string keyName)
        {
            string rCode = string.Empty;
            // Opens read-only under HKEY_CURRENT_USER, unlike the getters above.
            using (RegistryKey rlm = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(subKeyName))
            {
                if (rlm != null)
                {
                    try
                    {
                        rCode = rlm.GetValue(keyName).ToString();
                    }
                    catch
                    {
                    }
                }
            }
            return rCode;
        }

        // 创建子项
        public static bool CreatRegistryKey(string subKeyName)
        {
            bool haveSubKey = false;
            RegistryKey rlm = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(subKeyName);
            // Returns true only when it had to create the key, so an existing key yields false;
            // creation always uses SOFTWARE\DragonFan, whatever subKeyName is, which matches
            // SilentFanSubKeyName because registry names are case-insensitive.
            if (rlm == null)
            {
                RegistryKey rParent = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE", true);
                rlm = rParent.CreateSubKey("DragonFan");
                if (rlm != null)
                {
                    haveSubKey = true;
                }
            }
            return haveSubKey;
        }

        // 修改/新增注册表项值
        public static bool SetKeyValue(string subKeyName, string keyName, int value)
        {
            bool isSuccess = true;
            // Opens the key writable; SetValue with an int stores a DWORD, and a write error such
            // as denied access gives false.
            using (RegistryKey rlm = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(subKeyName, true))
            {
                if (rlm != null)
                {
                    try
                    {
                        rlm.SetValue(keyName, value);
                    }
                    catch
                    {
                        isSuccess = false;
                    }
                }
            }
            return isSuccess;
        }

    }
}
