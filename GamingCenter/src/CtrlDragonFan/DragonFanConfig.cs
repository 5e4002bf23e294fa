/*
 * Holds static settings for the fan controller and marks in the registry, under a DragonFan
 * subkey, that initialization has run. SetInitialRegistry creates the key and writes 1 to the
 * Initialized value.
 */
using GamingCenter.CtrlDragonFan.Utility;

namespace GamingCenter.CtrlDragonFan
{
    class DragonFanConfig
    {
        public static bool IsAutoRun = true;
        public static string ControllerName = "SilentFanController";

        public static readonly string SilentFanSubKeyName = @"Software\DragonFan";
        private static string InitializeKeyName = "Initialized";

        public static bool IsInitializedByCurrentUser()
        {
            bool result = false;
            string str;
            // Any value that can be read counts; its content is not checked.
            if (RegistryUtil.TryGetKeyValue(SilentFanSubKeyName, DragonFanConfig.InitializeKeyName, out str))
            {
                result = true;    
            }

            return result;
        }

        public static bool SetInitialRegistry()
        {
            bool result = false;

            RegistryUtil.CreatRegistryKey(SilentFanSubKeyName);

            // The result reflects only the write; the outcome of the key creation is ignored.
            if (RegistryUtil.SetKeyValue(SilentFanSubKeyName, InitializeKeyName, 1))
            {
                result = true;
            }
            return result;
        }
    }
}
