/*
 * Reads string values from the local machine registry hive and reports whether a non-empty value
 * was found. The subkey and value-name constants identify where the hardware and model settings
 * are read from.
 */
using Microsoft.Win32;

namespace GamingCenter.Helper
{
    internal class RegistryUtil
    {
        /// <summary>
        /// EC code register SubKey
        /// </summary>
        public static readonly string ChipTypeSubKeyName = "Software\\PELRAVEL\\WMIHookBtnFn";
        /// <summary>
        /// GameingApp registry SubKey
        /// </summary>
        public static readonly string GamingAppSubKeyName = "Software\\PELRAVEL\\GamingAPP";

        public static string ChipTypeKeyValue = "ChipType";
        public static string ModeNameKeyValue = "ModelName";
        public static string VGAModeKeyValue = "VGA_Mode";

        /// <summary>
        /// Returns true only for a non-empty value. When the subkey is missing, mainKey is null and
        /// the output stays empty. When the value is missing, GetValue returns null and ToString
        /// throws, which the catch turns into false. An empty stored string also gives false.
        /// Non-string values come back as their ToString text, so a DWORD becomes decimal digits.
        /// </summary>
        public static bool TryGetMachineKeyValue(string subKeyName, string keyName, out string keyValueStr)
        {

            bool result = true;
            keyValueStr = string.Empty;
            using (RegistryKey mainKey = Registry.LocalMachine.OpenSubKey(subKeyName))
            {
                if (mainKey != null)
                {
                    try
                    {
                        keyValueStr = mainKey.GetValue(keyName).ToString();
                    }
                    catch
                    {
                        result = false;
                    }

                }
            }
            if (keyValueStr == string.Empty)
            {
                result = false;
            }
            return result;
        }
    }
}
