/*
 * Reads string values from subkeys of HKEY_LOCAL_MACHINE and reports failure through a bool
 * instead of throwing.
 */
using System.Windows;
using Microsoft.Win32;

namespace GamingCenter.Helper
{
    internal class RegistryUtil
    {
        public static readonly string WMIHookSubKeyName = @"Software\PELRAVEL\WMIHookBtnFn";

        public static string ChipTypeKeyValue = "ChipType";
        public static string ModeNameKeyValue = "ModelName";
        public static string OverClockingKeyValue = "OverClocking";

        public static bool TryGetMachineKeyValue(string subKeyName, string keyName, out string keyValueStr)
        {
            bool isSuccess = true;
            keyValueStr = string.Empty;
            using (var registryKey = Registry.LocalMachine.OpenSubKey(subKeyName))
            {
                if (registryKey != null)
                {
                    try
                    {
                        // A missing value makes GetValue return null. The ToString call then
                        // throws, and the catch turns that into false.
                        keyValueStr = registryKey.GetValue(keyName).ToString();
                    }
                    catch
                    {
                        isSuccess = false;
                    }
                }
            }

            // A missing subkey leaves the output empty, so the method returns false. A value whose
            // text is empty also returns false.
            if (keyValueStr == string.Empty)
            {
                isSuccess = false;
            }

            return isSuccess;
        }
    }
}
