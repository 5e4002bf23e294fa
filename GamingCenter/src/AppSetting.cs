/*
 * Holds app-wide folder paths and the current mode name, which is read from a machine registry
 * value. CurrentModeName stays null until GetCurrentModeName runs.
 */
using GamingCenter.Helper;
using System;

namespace GamingCenter
{
    class AppSetting
    {
        public static readonly string SettingFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\" + "Gaming Center";
        public static readonly string APPFolder = AppDomain.CurrentDomain.BaseDirectory;
        public static string CurrentModeName;
        public static void GetCurrentModeName()
        {
            if (!RegistryUtil.TryGetMachineKeyValue(RegistryUtil.WMIHookSubKeyName, RegistryUtil.ModeNameKeyValue, out CurrentModeName))
            {
                // A failed lookup leaves an empty name rather than whatever the out parameter
                // held.
                CurrentModeName = "";
            }
        }
    }
}
