/*
 * Holds static application paths and the model name read from a machine-wide registry value.
 */
using GamingCenter.Helper;
using System;


namespace GamingCenter
{
   internal class AppSetting
    {
        public static readonly string SettingFolder = $@"{Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)}\Gaming Center";
        public static readonly string APPFolder = AppDomain.CurrentDomain.BaseDirectory;

        public static string CurrentModeName;
        public static void GetCurrentModeName()
        {
            // A failed read leaves an empty string, so later Equals calls on CurrentModeName do
            // not throw.
            if (!RegistryUtil.TryGetMachineKeyValue(RegistryUtil.ChipTypeSubKeyName, RegistryUtil.ModeNameKeyValue, out CurrentModeName))
            {
                CurrentModeName = "";
            }
        }

    
    }
}
